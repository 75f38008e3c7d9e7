/*
 * Records a vehicle prefab's type, which VehicleFactory uses to group it.
 */
using UnityEngine;
using System;

public class Vehicle : MonoBehaviour {
	public enum Type {
		Land,
		Fly,
		Water,
		Extra,
	}
	
	public Type type;
}
