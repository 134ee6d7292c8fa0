using UnityEngine;

// A menu pane that slides in and out; each returns the seconds its move takes.
public interface IPane
{
	float Show();
	float Hide();
}
