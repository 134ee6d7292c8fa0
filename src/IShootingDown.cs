using UnityEngine;

// Marks objects GameController destroys when the round stops.
public interface IShootingDown
{
}
