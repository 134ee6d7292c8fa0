using UnityEngine;

public class UIFloatingElement : MonoBehaviour {
	public enum UIFloatSide { Left, Right }
	public enum UIFloatType { Relative }

	// Positions are in a 1280x720 design space centred on 0; keeps the x distance from the given side.
	public static Vector3 AdjustPosition (Vector3 position, UIFloatSide side, UIFloatType type) {
		float halfW = 360f * Screen.width / Screen.height;
		if (side == UIFloatSide.Left)
			position.x = -halfW + (position.x + 640f);
		else
			position.x = halfW - (640f - position.x);
		return position;
	}
}
