using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Serializable so the fields can be written and read by Unity serialization.
/// </summary>
[System.Serializable]
class PlayerData
{
	public int MaxDay, BestScore; 

	public int [] LevelStars;
}
