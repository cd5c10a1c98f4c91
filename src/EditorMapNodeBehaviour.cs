/*
 * Holds a level node's settings as inspector fields and converts them to and from a LevelData
 * through DataFromFields. The getter builds a new LevelData named after this GameObject, with the
 * three star thresholds in order. The setter copies every field back except the scene name.
 */
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class EditorMapNodeBehaviour : MonoBehaviour
{
    [SerializeField]
	private LevelsInfo data;

	[SerializeField]
	private string storyTag;

	[SerializeField]
	[HideInInspector]
	private LevelData levelDataCached;

	[SerializeField]
	private string storyText;

	[SerializeField]
	private GameObject storyChecker;

	[SerializeField]
	private bool showShard;

	[SerializeField]
	private int oneStar;

	[SerializeField]
	private int twoStar;

	[SerializeField]
	private int threeStar;

	[SerializeField]
	private List<string> addedMusic;

	[SerializeField]
	private bool canBeSkipped;

	/// <summary>
	/// Has no inspector field of its own; it changes only through the DataFromFields setter.
	/// </summary>
	private bool isLocked;

	private bool showShardCached;

	private LevelData DataFromFields
	{
		get
		{
			LevelData levelData = new LevelData();
			levelData.sceneName = gameObject.name;
			levelData.storyTag = storyTag;
			levelData.storyShard = showShard;
			// Stars go in at indices 0, 1 and 2 for one, two and three stars, and the setter reads
			// the same indices, so a value needs at least three entries.
			levelData.stars.Add(oneStar);
			levelData.stars.Add(twoStar);
			levelData.stars.Add(threeStar);
			// Copying the list means later edits to one list don't reach the other.
			levelData.addedMusic = new List<string>(addedMusic);
			levelData.canBeSkipped = canBeSkipped;
			levelData.isLocked = isLocked;
			return levelData;
		}
		set
		{
			// A null value is ignored and leaves every field as it was.
			if (value != null)
			{
				storyTag = value.storyTag;
				showShard = value.storyShard;
				oneStar = value.stars[0];
				twoStar = value.stars[1];
				threeStar = value.stars[2];
				addedMusic = new List<string>(value.addedMusic);
				canBeSkipped = value.canBeSkipped;
				isLocked = value.isLocked;
			}
		}
	}

}
