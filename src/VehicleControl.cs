/*
 * Abstract Unity component; concrete vehicle controllers implement flipping, nitro checks and
 * angle adjustment.
 */
using UnityEngine;

public abstract class VehicleControl : MonoBehaviour 
{
	public abstract void FlipVehicle(bool resetVelocity);
	
	public abstract bool IsInNitro();
	
	public abstract void AdjustAngle();
}
