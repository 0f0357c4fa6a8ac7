/*
 * Mixes the colors of its filled input lines into its own SourceColor, which it offers to output
 * lines as a SourceScript. Each frame, Update averages the filled inputs, tints the indicator
 * meshes, then either reassigns outputs through ColorOutPutCheckCode when the filled count changes
 * or, with no outputs, compares the mix against TargetColor. A match fires SuccessEvent once; with
 * isConterEventActive, a later mismatch fires Conterevent. Once stops all updates after success.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Events;

public class MixerScript : SourceScript {

	public bool UseFakeColor;
	public ColoredLineComponent[] Inputs;
	public ColoredLineComponent[] Outputs; 
    public List<MeshRenderer> indicatorMeshsTarget;
    public UnityEvent SuccessEvent;
    public UnityEvent Conterevent;
    public bool isConterEventActive;
    private bool Succeeded;
    public bool isTarget;
    public bool checkEvenOutput;
    public GameObject TargetGO;
    public GameObject MixerGO;

	public Color FakeColor = Color.white;
	public Color TargetColor = new Color(1, 1, 1, 1);
	public bool Once = true;
	/// <summary>
	/// -1 means outputs need a reset; 0 or more is the filled count at the last reassignment. For
	/// counts 0, 2, 0: clear (lastCount 0), assign (2), mark -1, then clear (0).
	/// </summary>
	private int lastCount = -1;
	

    // Use this for initialization
    void Start()
    {
        Succeeded = false;
        foreach (var mesh in SourceMeshIndicatorList)
        {
            mesh.material.SetColor("_Color", SourceColor);
        }

        foreach (var mesh in indicatorMeshsTarget)
        {
				if (UseFakeColor) {
						mesh.material.SetColor ("_Color", FakeColor);
				} else {
						mesh.material.SetColor ("_Color", TargetColor);
				}
        }
    }

	// Update is called once per frame
	void Update () {

        if (Succeeded && Once)
        {
            return;
        }
        if (Inputs != null && Inputs.Length > 0)
		{
			//add all the filled up by mixing
			Color newcol = new Color (0, 0, 0, 1);
			int filledUpCounter = 0;
			foreach (ColoredLineComponent c in Inputs) {
				if (c != null && c.IsFilled()) {
					filledUpCounter++;
					// Sum, then divide below: red (1,0,0) and blue (0,0,1) sum to (1,0,1) and
					// average to (0.5,0,0.5). With no filled inputs the mix is dark grey 0.265.
					newcol += c.CurrentColor;

				} 		
			} 
			if (filledUpCounter > 0) {
				//get the average
				newcol /= filledUpCounter;

				} else {
					newcol = new Color(0.265f, 0.265f, 0.265f, 1);
				} 
			SourceColor = newcol;

				// When the mix matches the target, outputs see FakeColor while SourceMeshIndicator
				// still shows the true mix.
				if (IsSameColor (newcol, TargetColor)&& UseFakeColor) {
					SourceColor = FakeColor;


				}
			if (SourceMeshIndicator) {
					SourceMeshIndicator.material.SetColor("_Color", newcol); 
				}
				
			foreach (var mesh in SourceMeshIndicatorList)
			{
				mesh.material.SetColor("_Color", SourceColor);
			}

			if (Outputs != null && Outputs.Length > 0)
			{
				if (filledUpCounter > 0 && lastCount >= 0 && filledUpCounter != lastCount)
				{
					ColorOutPutCheckCode (true);

					lastCount = filledUpCounter;
				}
				else if (lastCount == -1)
				{
					ColorOutPutCheckCode (false);

					lastCount = 0;
				}
				else if (lastCount > 0 && filledUpCounter <= 0)
				{
					lastCount = -1;
				}
			}
			else
			{
				CheckColorSame (true);
			}
		}
		
	}
		
	/// <summary>
	/// With CallEvent false, Succeeded still changes but no event fires, so the same match will not
	/// fire SuccessEvent later.
	/// </summary>
	private void CheckColorSame(bool CallEvent)
	{
			bool Same = false;
			Same = UseFakeColor ? IsSameColor(FakeColor, SourceColor) : IsSameColor(TargetColor, SourceColor);
            

			if (UseFakeColor && Same) {
				if (SourceMeshIndicator) {
					SourceMeshIndicator.material.SetColor ("_Color", FakeColor);
				}
				foreach (var mesh in SourceMeshIndicatorList)
				{
					mesh.material.SetColor("_Color", FakeColor);
				}
				SourceColor = FakeColor;
				foreach (var c in Outputs)
				{
				if (c != null) {
						c.Source = this;
						c.shouldRecheck = true;
				} else if (c != null) {
						c.Source = null;
						c.shouldRecheck = true;
				}
					
				}
				Debug.Log ("TARGET IS SAMEMMMM " + SourceColor);
			}

			if (Same && !Succeeded)
			{
				Succeeded = true;
				if (CallEvent)
				{
					SuccessEvent.Invoke();
				}
			}
			else if (!Same && Succeeded && isConterEventActive)
			{
				Succeeded = false;
				if (CallEvent)
				{
					Conterevent.Invoke();
				}
			}
	}

	



	private void ColorOutPutCheckCode(bool assignSrc)
	{
		foreach (var c in Outputs)
		{
		if (c != null && assignSrc) {
				c.Source = this;
				c.shouldRecheck = true;
			} else if (c != null) {
				c.Source = null;
				c.shouldRecheck = true;
			}
		}
		// Only with UseFakeColor or checkEvenOutput does an output change re-run the target
		// comparison; events fire only when checkEvenOutput is set.
		if (UseFakeColor || checkEvenOutput)
		{
			CheckColorSame (checkEvenOutput);
		}

		Debug.Log (" color output check code");
	}

    /// <summary>
    /// Channels match when they differ by less than 2 on a 0–255 scale, and alpha is ignored. For
    /// example, 0.5 and 0.505 match (1.3), but 0.5 and 0.51 do not (2.55).
    /// </summary>
    bool IsSameColor(Color ColA, Color ColB)
    {
        float Rdiff = Mathf.Abs(ColA.r - ColB.r) * 255f;
        float Gdiff = Mathf.Abs(ColA.g - ColB.g) * 255f;
        float Bdiff = Mathf.Abs(ColA.b - ColB.b) * 255f;
        return Rdiff < 2 && Gdiff < 2 && Bdiff < 2;

    }
}
