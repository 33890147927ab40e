// Stand-in for the Unity engine: UnityEngine.AI.NavMeshAgent, moving straight toward its destination (no navigation mesh).
using System.Collections.Generic;

namespace UnityEngine.AI
{
	public class NavMeshAgent : Behaviour
	{
		static readonly List<NavMeshAgent> agents = new List<NavMeshAgent>();

		public float speed = 3.5f;
		public float stoppingDistance;
		public bool isStopped;
		public bool updateRotation = true;
		bool hasDestination;
		Vector3 target;

		public NavMeshAgent()
		{
			agents.Add(this);
		}

		public Vector3 destination
		{
			get { return hasDestination ? target : transform.position; }
			set { SetDestination(value); }
		}

		public bool hasPath { get { return hasDestination; } }
		public float remainingDistance { get { return hasDestination ? Vector3.Distance(transform.position, target) : 0f; } }
		public Vector3 velocity { get; private set; }

		public bool SetDestination(Vector3 target)
		{
			this.target = target;
			hasDestination = true;
			return true;
		}

		public void ResetPath()
		{
			hasDestination = false;
		}

		// Each frame every enabled agent moves at its speed toward its destination and faces where it goes.
		internal static void Step(float dt)
		{
			agents.RemoveAll(a => a.destroyed);
			foreach (NavMeshAgent a in agents.ToArray())
			{
				a.velocity = Vector3.zero;
				if (!a.isActiveAndEnabled || a.isStopped || !a.hasDestination || a.remainingDistance <= a.stoppingDistance)
					continue;
				Vector3 from = a.transform.position;
				Vector3 to = Vector3.MoveTowards(from, a.target, a.speed * dt);
				a.transform.position = to;
				if (dt > 0f)
					a.velocity = (to - from) / dt;
				Vector3 flat = new Vector3(to.x - from.x, 0f, to.z - from.z);
				if (a.updateRotation && flat.sqrMagnitude > 1e-8f)
					a.transform.rotation = Quaternion.LookRotation(flat);
			}
		}
	}
}
