/*
 * Plays a logo sequence. Start hides every logo; a coroutine then waits a bounded time for the
 * obbIsHere flag, fades each logo in, holds it and fades it out, one after another. Afterwards it
 * shows the box panel if the flag is still false, or loads the main menu map. The field
 * specialCount caps the waits for the flag.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LogoSceneManager : MonoBehaviour {

    public SpriteRenderer RangiLogo;

    public List<SpriteRenderer> LogoSpritesList;

    private int LogoSpriteCount;

    /// <summary>
    /// The inspector range floors of 0.001 on the fade times keep the 1 / FadeInTime and 1 /
    /// FadeOutTime speeds finite.
    /// </summary>
    [Range(0.0f, 5.0f)] public float StartWaitTime = 0.5f;

    [Range(0.001f, 5.0f)] public float FadeInTime = 0.5f;

    [Range(0.0f, 5.0f)] public float ShowTime = 2.5f;

    [Range(0.001f, 5.0f)] public float FadeOutTime = 0.5f;

    [Range(0.001f, 5.0f)] public float WaitTimeBetweenEachTransition = 0.5f;

    public GameObject BoxCanvas;
    public GameObject UIPLayer;

    /// <summary>
    /// Counts the extra waits for obbIsHere; it is never reset, so at most three extra waits happen
    /// over this component's life.
    /// </summary>
    int specialCount;

    void Awake() {
    }

    void Start() {
        // RangiLogo is hidden here and not shown again by this class.
        RangiLogo.color = new Color(1, 1, 1, 0);
        RangiLogo.enabled = false;

        // Null entries are removed first so the loops below need no null checks; with no logos
        // left, no sequence starts and this class never leaves the scene.
        if (LogoSpritesList != null && LogoSpritesList.Count > 0) {

            LogoSpritesList.RemoveAll((o) => o == null);

            LogoSpriteCount = LogoSpritesList.Count;

            
            if (LogoSpriteCount > 0) {
                foreach (SpriteRenderer CurrentLogoSprite in LogoSpritesList) {
                    CurrentLogoSprite.color = new Color(1, 1, 1, 0);
                    CurrentLogoSprite.enabled = false;
                }

                StartCoroutine(LogosAnimationSquence());
            }

        }
    }

    // Update is called once per frame
    void Update() {

    }

    /// <summary>
    /// Waits StartWaitTime, then waits again up to three more times while obbIsHere is false; with
    /// the 0.5 second default, that is 0.5 to 2 seconds in total.
    /// </summary>
    IEnumerator WaitTimeIfNotObb() {
        yield return new WaitForSeconds(StartWaitTime);

        if (DownloadObbExample.obbIsHere == false && specialCount < 3) {
            specialCount++;
            Debug.Log("WAITING FOR OBB" + specialCount);
            yield return WaitTimeIfNotObb();
        }
    }

    IEnumerator LogosAnimationSquence() {

        yield return WaitTimeIfNotObb();

        foreach (SpriteRenderer CurrentLogoSprite in LogoSpritesList) {
            yield return PlayLogoAnimation(CurrentLogoSprite);
            yield return new WaitForSeconds(WaitTimeBetweenEachTransition);
        }

        yield return new WaitForEndOfFrame();

        // obbIsHere is read again after the logos, since it may have turned true in the meantime.
        if (!DownloadObbExample.obbIsHere) {
            DisplayBoxData();
        }
        else {
            ScenesStaticLibrary.OnMainMenuMapLoading();
        }
        
    }

    void DisplayBoxData() {
        BoxCanvas.SetActive (true);
        UIPLayer.SetActive (false);
    }

    /// <summary>
    /// Each logo takes about FadeInTime + ShowTime + FadeOutTime, which is 3.5 seconds with the
    /// defaults, plus the caller's gap.
    /// </summary>
    IEnumerator PlayLogoAnimation(SpriteRenderer TargetSprite) {
        Color TempColor = new Color(1, 1, 1, 0);
        TargetSprite.color = TempColor;
        TargetSprite.enabled = true;

        float TempLerpAlpha = 0.0f;
        float TempSpeed = (1.0f / FadeInTime);

        while (TempLerpAlpha < 1.0f) {
            TempLerpAlpha += Time.deltaTime * TempSpeed;
            // Clamp01 ends the loop with progress exactly 1, so the last frame uses
            // PathUtils.QuadOut at 1 instead of overshooting.
            TempLerpAlpha = Mathf.Clamp01(TempLerpAlpha);

            TempColor.a = PathUtils.QuadOut(TempLerpAlpha);

            TargetSprite.color = TempColor;

            yield return null;
        }

        yield return new WaitForSeconds(ShowTime);

        TempLerpAlpha = 0.0f;
        TempSpeed = (1.0f / FadeOutTime);

        while (TempLerpAlpha < 1.0f) {
            TempLerpAlpha += Time.deltaTime * TempSpeed;
            TempLerpAlpha = Mathf.Clamp01(TempLerpAlpha);

            TempColor.a = 1.0f - PathUtils.QuadOut(TempLerpAlpha);

            TargetSprite.color = TempColor;

            yield return null;
        }

        yield return new WaitForEndOfFrame();

        TargetSprite.enabled = false;
    }


}
