/*
 * Arranges this object's descendants evenly in a horizontal ring around a generated cylinder hub,
 * and can spin the ring. Start collects every descendant not named like this object and creates
 * the hub. The first Update places each one at its angle and reparents it to the hub. Setting
 * StartSpin begins a spin that slows to rest.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIRing : MonoBehaviour 
{
	public GameObject[] 	ringObjects;
	public float 			Radius = 100.0f;
	public GameObject 		Center;
	public bool				AlignWheel;
	public bool				StartSpin;
	public float			SpinRate;
	public bool				Spinning;
	
	
	void Start () 
	{
		Transform[] children = gameObject.GetComponentsInChildren<Transform>();
		
		ArrayList wheelobjs = new ArrayList();
		foreach( Transform child in children )
		{
			if( child.gameObject.name != gameObject.name ) {
				wheelobjs.Add(child.gameObject);
			}	
		}
			
		Center = GameObject.CreatePrimitive(PrimitiveType.Cylinder);
		Center.transform.parent = this.transform;
		
		ringObjects = new GameObject[wheelobjs.Count];
		wheelobjs.CopyTo(ringObjects);
	}
	
	void Update()
	{
		if(!AlignWheel)
		{			
			Center.transform.position = new Vector3(0,0,0);
			Center.transform.localPosition = new Vector3(0,0,0);
			Center.transform.localScale = new Vector3(1.0f,1.0f,1.0f);
	
			// With 4 objects, deg is 90, so they sit at 90, 180, 270 and 360 degrees, each Radius
			// units out along its own forward direction.
			float deg = 360f / ringObjects.Length;
			int cnt = 0;
			
			foreach(GameObject obj in ringObjects)
			{
				cnt++;
				
				float angle = deg*cnt;
				obj.transform.localEulerAngles = new Vector3(0,angle,0);
				obj.transform.localPosition = obj.transform.forward*Radius;
				obj.transform.parent = Center.transform;
			}
			
			AlignWheel = true;
		}
		
		if(StartSpin)
		{
			SpinRate = 10.0f;
			Spinning = true;
			StartSpin = false;
		}
		
		if(Spinning)
		{
			// The spin slows by 2 per second from 10 and stops after 5 seconds. SpinRate is
			// applied in degrees per frame, so the visible speed follows the frame rate.
			SpinRate -= 2.0f*Time.deltaTime;
			if(SpinRate <= 0)
			{
				Spinning = false;
				SpinRate = 0.0f;
			}
		}
	
		Center.transform.Rotate(new Vector3(0,SpinRate,0));
		
		Debug.DrawRay(Center.transform.position,Center.transform.forward, Color.blue);
		Debug.DrawLine(transform.position,Center.transform.position,Color.red);
		
	}
}
