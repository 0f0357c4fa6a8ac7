/*
 * Drives a line's filling effects: a moving tint effect, a finish burst, and a filled marker with
 * a cloned burst placed at the line's end. Awake caches per-renderer materials and clones the
 * burst under FxExplosionParent. ShowFx then recolors and toggles effects, and
 * PlaceFxFilledPositionAndRotation moves the clone and filled marker onto a parent. Awake must run
 * before any other method, since they all use the cached materials and transforms.
 */
using UnityEngine;

public class LineFillFXScript : MonoBehaviour
{
    private Material FxMaterialMov;
    private Material FxMaterialFinish;
    private readonly Material[] FxMaterialFilled = new Material[1];

    public GameObject lineMovementFx;
    public GameObject FinishedFillingFx;
    public GameObject FilledFX;

    public Quaternion firstPointRotation;

    public Quaternion lastPointRotation;

    public Transform FxExplosionParent;

    private Transform firstFxExplosion;
    private Transform firstFxFilled;

    //Fx for the last filled 
    private Transform lastFxExplosion;
    private Transform lastFxFilled;
    private bool lastExpFx = true;

    private bool lastFillingFx = true;

    private void Awake()
    {
        // Renderer.material gives this renderer its own material copy, so tint changes here do not
        // spread to other objects sharing the asset.
        FxMaterialMov = lineMovementFx.GetComponent<Renderer>().material;
        FxMaterialFinish = FinishedFillingFx.GetComponent<Renderer>().material;
        lastFxFilled = FilledFX.transform.GetChild(0);

        // This clone of the finish burst is the one positioned at the line's end;
        // FinishedFillingFx itself is only toggled by ShowFx.
        lastFxExplosion = Instantiate(FinishedFillingFx.transform, FxExplosionParent);
        FxMaterialFilled[0] = lastFxFilled.GetComponent<Renderer>().material;
    }

    public void UpdateMaterial(Color NewColor)
    {
    }

    public void ShowFx(bool explosionFx, bool filledFx, bool fillingFx, Color? NewColor = null)
    {
        // A null color leaves the tint unchanged; otherwise both materials are set only when the
        // moving effect's tint differs.
        if (NewColor != null && FxMaterialMov.GetColor("_TintColor") != NewColor)
        {
            FxMaterialMov.SetColor("_TintColor", (Color) NewColor);
            FxMaterialFilled[0].SetColor("_TintColor", (Color) NewColor);
        }

        // The cached flags start at true, so a first call with false deactivates the object. After
        // that, SetActive is called only when a flag changes.
        if (lastExpFx != explosionFx)
        {
            lastExpFx = explosionFx;
            FinishedFillingFx.SetActive(explosionFx);
        }
        if (lastFillingFx != fillingFx)
        {
            lastFillingFx = fillingFx;
            lineMovementFx.SetActive(fillingFx);
        }
    }


    //Show the filled fx 
    public void ShowFilledFx(bool show)
    {
        FilledFX.SetActive(show);
    }

    public void ShowExplosionFx(bool show)
    {
        FxExplosionParent.gameObject.SetActive(show);
        // The clone is always switched on here, so whether it shows depends only on
        // FxExplosionParent's state.
        lastFxExplosion.gameObject.SetActive(true);
        if (!show)
            ShowFilledFx(show);
    }

    public void PlaceFxFilledPositionAndRotation(Quaternion lastRotation, Vector3 lastPosition,
        Quaternion firstRotation, Vector3 firstPosition, Transform parent)
    {
        // Reparenting makes the effects follow the parent; positions are then set in world space,
        // so they land at the given point whatever the parent's transform.
        FilledFX.transform.SetParent(parent);
        FxExplosionParent.SetParent(parent);

        //Set explosion fx position which if the one being enabled after the line is filled
        lastFxExplosion.rotation = lastRotation;
        lastFxExplosion.position = lastPosition;

        //second filled
        lastFxFilled.rotation = lastRotation;
        lastFxFilled.position = lastPosition;

        FxExplosionParent.gameObject.SetActive(true);
    }
}
