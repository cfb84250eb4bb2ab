/*
 * Logs a debug message whenever a collider tagged PowerContainer enters this object's 3D trigger.
 */
using UnityEngine;

public class Scanner : MonoBehaviour 
{

	
	public float scanSpeed = 1f;
	
	
	
	void Start()
	{
		
		
		
	}
	
	void Update()
	{
		
		
	}
	
	void OnTriggerEnter(Collider other)
	{
		if( other.tag.Equals("PowerContainer") )
		{
			Debug.Log("Rawr");
		}
		
	}
	
	
	
	
	
	
	
	
}
