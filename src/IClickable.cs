using UnityEngine;

// Tapped through Clicker; Clicked returns the seconds input stays locked.
public interface IClickable
{
	float Clicked();
}
