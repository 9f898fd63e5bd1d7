// Stand-in for UnityEngine.AI's NavMeshAgent: walks straight toward its destination, with no NavMesh to bake.
namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public bool isStopped;
        Vector3 destination;
        bool hasDestination;

        /// <summary>
        /// This always returns true and walks straight, while Unity's agent follows a NavMesh path
        /// and can return false.
        /// </summary>
        public bool SetDestination(Vector3 target)
        {
            destination = target;
            hasDestination = true;
            return true;
        }

        public Vector3 nextPosition
        {
            get => transform.position;
            set => transform.position = value;
        }

        void Update()
        {
            if (isStopped || !hasDestination) return;
            var to = destination - transform.position;
            float step = speed * Time.deltaTime;
            transform.position = to.magnitude <= step ? destination : transform.position + to.normalized * step;
            to.y = 0;
            if (to.sqrMagnitude > 1e-6f) transform.rotation = Quaternion.LookRotation(to);
        }
    }
}
