/*
 * Prebuilds amount inactive casings in Start and hands out the first inactive one. When every
 * casing is active, GetPoolObject creates and keeps a new one, so the pool only grows.
 */
using UnityEngine;
using System.Collections.Generic;

public class CartoucheObjectPool : MonoBehaviour
{
	public GameObject cartouche;
	private List<GameObject>  cartouches;  
	public int amount = 15;

	void Start()
	{    
		cartouches = new List<GameObject>();
		for(int i = 0; i < amount; i++ )
		{
			GameObject car = (GameObject)Instantiate(cartouche);
			car.SetActive(false);
			cartouches.Add(car);
		}
	}

	public GameObject GetPoolObject()
	{
		for( int i = 0; i < cartouches.Count; i++)
		{
			if(!cartouches[i].activeInHierarchy)
			{
				return cartouches[i];
			}
		}     
		GameObject item = (GameObject)Instantiate(cartouche);
		cartouches.Add(item);
		return item;
	}
}
