// Stand-in for the Unity engine: UnityEngine.AI.NavMeshAgent, moving straight toward its destination (no navigation mesh).
namespace UnityEngine.AI
{
	public class NavMeshAgent : Behaviour
	{
		public float speed = 3.5f;
		public bool isStopped;
		bool hasDestination;
		Vector3 target;

		public bool SetDestination(Vector3 target)
		{
			this.target = target;
			hasDestination = true;
			return true;
		}

		// Each frame every enabled agent moves at its speed toward its destination and faces where it goes.
		internal static void Step(float dt)
		{
			foreach (NavMeshAgent a in FindObjectsOfType<NavMeshAgent>())
			{
				if (!a.enabled || a.isStopped || !a.hasDestination)
					continue;
				Vector3 from = a.transform.position;
				Vector3 to = Vector3.MoveTowards(from, a.target, a.speed * dt);
				a.transform.position = to;
				Vector3 flat = new Vector3(to.x - from.x, 0f, to.z - from.z);
				if (flat.sqrMagnitude > 1e-8f)
					a.transform.rotation = Quaternion.LookRotation(flat);
			}
		}
	}
}
