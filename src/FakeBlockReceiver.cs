using UnityEngine;

public class FakeBlockReceiver : MonoBehaviour { }
