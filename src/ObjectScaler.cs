/*
 * Scales the object by its z position between startPos and endPos, recomputing only when z
 * changes; OnEnable resets the cached z so that the first Update after enabling always recomputes.
 */
using UnityEngine;

public class ObjectScaler : MonoBehaviour 
{
	public float startPos = 1;
	public float endPos = 1;
	public Vector3 startScale = Vector3.one;
	public Vector3 endScale = Vector3.one;
	bool inverse;
	bool scaleInverse;
	float previosPosition = float.MaxValue;
	void Start()
	{
		this.inverse = this.startPos > this.endPos;
		this.scaleInverse = this.startScale.x > this.endScale.x;
	}
	void OnEnable()
	{
		this.previosPosition = float.MaxValue;
	}

	void Update()
	{
		// Example: startPos 0, endPos 10 and z 2.5 give InverseLerp(10, 0, 2.5) = 0.75; when
		// startScale.x is not above endScale.x, the lerp uses 1 - 0.75 = 0.25.
		if (this.previosPosition != this.transform.position.z) {
			this.previosPosition = this.transform.position.z;
			float interp = 0;
			float position;
			if ( this.inverse) {
				position = Mathf.Clamp( this.transform.position.z, this.endPos, this.startPos);
				interp = Mathf.InverseLerp( this.endPos, this.startPos, position);
			}
			else {
				position = Mathf.Clamp( this.transform.position.z, this.startPos, this.endPos);
				interp = Mathf.InverseLerp( this.endPos, this.startPos, position);
			}
			this.transform.localScale = Vector3.Lerp( this.startScale, this.endScale, this.scaleInverse ? interp : 1 - interp);
		}
	}
}
