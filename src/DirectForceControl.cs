/*
 * Gives the attached Rigidbody2D one random push at start, with each axis drawn between its Min
 * and Max fields.
 */
using UnityEngine;

public class DirectForceControl : MonoBehaviour {

	public float MinX;
	public float MaxX;

	public float MinY;
	public float MaxY;

	void Start () 
	{
		var vtForce = new Vector2(Random.Range(MinX,MaxX),Random.Range(MinY,MaxY));
		GetComponent<Rigidbody2D>().AddForce(vtForce,ForceMode2D.Force);
	}
}
