// Stand-in for Stan's Assets' SA.Pattern singletons (not the vendor's code).
using UnityEngine;

namespace SA.Pattern
{
	public abstract class Singleton<T> : MonoBehaviour where T : MonoBehaviour
	{
		static T instance;

		public static T Instance
		{
			get
			{
				if (!instance) instance = FindObjectOfType<T>();
				if (!instance) instance = new GameObject(typeof(T).Name).AddComponent<T>();
				return instance;
			}
		}
	}

	public abstract class NonMonoSingleton<T> where T : class, new()
	{
		static T instance;
		public static T Instance { get { return instance ?? (instance = new T()); } }
	}
}
