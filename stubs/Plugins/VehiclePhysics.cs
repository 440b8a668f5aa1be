// Stand-in for the vehicle physics package: CarControl reads the axes into its inputs, CarWheel gives its WheelCollider.
using UnityEngine;

public class CarControl : MonoBehaviour {

	public bool readUserInput;
	public float motorInput;
	public float brakeInput;
	public float steerInput;
	public CarWheel WheelFL;
	public CarWheel WheelFR;
	public CarWheel WheelRL;
	public CarWheel WheelRR;

	void Update() {
		if (!readUserInput) return;
		float v = Input.GetAxis("Vertical");
		motorInput = Mathf.Max(v, 0f);
		brakeInput = Mathf.Max(-v, 0f);
		steerInput = Input.GetAxis("Horizontal");
	}
}

public class CarWheel : MonoBehaviour, ICopyHook {

	public CarFrictionCurve SidewaysWheelFriction = new CarFrictionCurve();

	public WheelCollider getWheelCollider() {
		return GetComponent<WheelCollider>();
	}

	// A copied wheel gets its own friction curve.
	void ICopyHook.AfterCopy(Component original) {
		SidewaysWheelFriction = new CarFrictionCurve();
		SidewaysWheelFriction.drift = ((CarWheel)original).SidewaysWheelFriction.drift;
	}
}

public class CarFrictionCurve {

	public float drift;
}
