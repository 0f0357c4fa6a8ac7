/*
 * Holds SourceColor and pushes it to optional indicators: the mesh materials' _Color, the effect
 * renderer's _TintColor and the light color. Readers go through Source_Color, whose getter calls
 * the virtual ColorToReturn, so subclasses can change what is reported. Indicators are refreshed
 * only in Awake, and only when SourceColor differs from the serialized LastColor.
 */
using UnityEngine;
using System.Collections.Generic;

public class SourceScript : ColorSourceComponent {

    public MeshRenderer SourceMeshIndicator;
    public List<MeshRenderer> SourceMeshIndicatorList;
    public ParticleSystem SourceEffect;
    public Light SourceLight;

    public Color SourceColor = new Color(1, 1, 1, 1);

    [SerializeField, HideInInspector]
    private Color LastColor;

    public Color Source_Color {
		get{ return ColorToReturn();}
        set { SourceColor = value; }

    }
	protected virtual Color ColorToReturn()
	{
		return SourceColor;
	}
    void Awake()
    {
        UpdateIndicatorColor();
    }

    private void UpdateIndicatorColor()
    {
        if (LastColor != SourceColor)
        {
            // Materials and LastColor are updated only in play mode, but the light is recoloured
            // whenever the two colors differ.
            if (Application.isPlaying)
            {
                if (SourceMeshIndicator != null || SourceMeshIndicatorList != null)
                {
                    if (SourceMeshIndicatorList != null)
                    {
                        foreach (MeshRenderer mesh in SourceMeshIndicatorList)
                        {
                            mesh.material.SetColor("_Color", SourceColor);
                        }
                    }
                    if (SourceMeshIndicator)
                    {
                        SourceMeshIndicator.material.SetColor("_Color", SourceColor);
                    }
                }
                if (SourceEffect != null)
                {
                    SourceEffect.GetComponent<Renderer>().material.SetColor("_TintColor", SourceColor);
                }
                LastColor = SourceColor;
            }
            if (SourceLight != null)
            {
                SourceLight.color = SourceColor;
            }
        }
    }
}
