// Stand-in for UnityEngine.AI.NavMeshAgent (the Unity engine is not available here): no navigation mesh, the agent walks straight to its destination.
namespace UnityEngine.AI
{
    public sealed class NavMeshAgent : Behaviour
    {
        private Vector3 target;
        private bool hasDestination;

        public float speed = 3.5f;

        public Vector3 destination
        {
            get => hasDestination ? target : transform.position;
            set
            {
                target = value;
                hasDestination = true;
            }
        }

        // The straight path: the agent's position, then the target.
        public bool CalculatePath(Vector3 targetPosition, NavMeshPath path)
        {
            path.points = new[] { transform.position, targetPosition };
            return true;
        }

        // The engine sends frame messages to MonoBehaviours only, so the agents move when each frame starts.
        static NavMeshAgent()
        {
            Engine.FrameStarting += MoveAll;
        }

        // Each frame, every enabled agent on an active object steps speed * deltaTime along the
        // straight line to its destination.
        private static void MoveAll()
        {
            foreach (var agent in Object.FindObjectsOfType<NavMeshAgent>())
            {
                if (!agent.enabled || !agent.hasDestination) continue;
                agent.transform.position = Vector3.MoveTowards(agent.transform.position, agent.target, agent.speed * Time.deltaTime);
            }
        }
    }
}
