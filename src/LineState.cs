using UnityEngine;

public enum LineStateName { creation, active, replay }

public enum MarkType { }

// A link's state; its LineController hands it Update and the trigger messages.
public interface LineState
{
	LineStateName NowState { get; }
	bool IsMarkedForDeletion { get; }
	void Update();
	void OnTriggerEnter2D(Collider2D coll);
	void OnTriggerExit2D(Collider2D coll);
	void DestroySelf();
}
