// Stand-in for UnityEngine.Animation, AnimationClip and Animator: named clips of a set length, one playing at a time, with a queue.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class AnimationClip : Object
	{
		public float length { get; set; }
	}

	public class Animator : Behaviour
	{
	}

	public class Animation : Behaviour
	{
		readonly Dictionary<string, AnimationClip> clips = new Dictionary<string, AnimationClip>();
		readonly List<string> queue = new List<string>();
		string current;
		float time;

		public void AddClip(AnimationClip clip, string newName) => clips[newName] = clip;

		public AnimationClip GetClip(string name)
		{
			AnimationClip clip;
			return name != null && clips.TryGetValue(name, out clip) ? clip : null;
		}

		// Playing the clip already playing goes on without rewinding; every other clip and the queue stop.
		public bool Play(string animation)
		{
			if (!known(animation)) return false;
			queue.Clear();
			if (current != animation) start(animation);
			return true;
		}
		public void CrossFade(string animation, float fadeLength = 0.3f) => Play(animation);

		// A queued clip starts once everything before it has played its length.
		public void PlayQueued(string animation)
		{
			if (!known(animation)) return;
			if (current == null) start(animation);
			else queue.Add(animation);
		}
		public void CrossFadeQueued(string animation, float fadeLength = 0.3f) => PlayQueued(animation);

		public bool IsPlaying(string name) => current != null && current == name;

		public void Stop()
		{
			current = null;
			queue.Clear();
		}

		bool known(string animation)
		{
			if (GetClip(animation) != null) return true;
			Debug.LogWarning("The AnimationClip '" + animation + "' used by the Animation component '" + name + "' could not be found.");
			return false;
		}

		void start(string animation)
		{
			current = animation;
			time = 0f;
		}

		internal static void advance(float dt)
		{
			foreach (Animation a in EngineHost.All<Animation>().ToArray())
			{
				if (a.current == null || !a.isActiveAndEnabled) continue;
				a.time += dt;
				if (a.time < a.clips[a.current].length) continue;
				a.current = null;
				if (a.queue.Count > 0)
				{
					a.start(a.queue[0]);
					a.queue.RemoveAt(0);
				}
			}
		}
	}
}
