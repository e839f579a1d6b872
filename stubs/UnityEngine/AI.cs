// Stand-in for Unity's NavMeshAgent (UnityEngine.AI) on a flat nav mesh: each frame the agent moves
// straight toward its destination in x and z at its speed, keeping its height. Not Unity.
namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        Vector3? destination;

        public bool hasPath => destination.HasValue;

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            return true;
        }

        public void ResetPath() => destination = null;

        internal void Move()
        {
            if (!destination.HasValue) return;
            Vector3 p = transform.position, d = destination.Value - p;
            d.y = 0;
            float step = speed * Time.deltaTime;
            if (d.magnitude <= step)
            {
                transform.position = new Vector3(destination.Value.x, p.y, destination.Value.z);
                destination = null;
            }
            else transform.position = p + d.normalized * step;
        }
    }
}
