/*
 * Drives a wandering animal that can be tamed into a pet and saved as PetData. While an
 * ActiveTrigger keeps it active, Update chooses between three modes: facing the player while
 * Detect keeps refreshing a short watch timer, running after the player when a pet falls more than
 * 20 units behind, or walking to a random ground point on a timer. Wild animals wander near
 * themselves and open the tame panel when looked at. Pets wander near the player and spawn food
 * every 60 seconds. Tame and SetData both switch the animal to pet mode and show its map marker.
 */
using UnityEngine;
using UnityEngine.AI;

namespace Game3{
    /// <summary>
    /// Saved snapshot of a pet, made by GetData: its type plus where it stood and faced.
    /// </summary>
    [System.Serializable]
    public class PetData{
        public PetType type;
        public Vector3 position;
        public Quaternion rotation;
    }
    public class Animal : MonoBehaviour, ActiveTriggerInteface, DetectedObject {
        /// <summary>
        /// Set by Tame or SetData. It moves wandering around the player, enables following and food
        /// spawning, and keeps the tame panel from opening.
        /// </summary>
        private bool isPet = false;
        public PetType type;
        public GameObject generatedFood;
        public Animator anim;
        public NavMeshAgent agent;
        /// <summary>
        /// A pet spawns one food every 60 seconds; foodTimer counts down only while the animal is
        /// active and a pet.
        /// </summary>
        private float generateInterval = 60;
        private float foodTimer = 60;
        /// <summary>
        /// Countdown to the next random action; starting at 0 makes the first active frame pick a
        /// destination at once.
        /// </summary>
        private float moveTimer = 0; 
        public float moveTimerMin = 6; public float moveTimerMax = 10;
        /// <summary>
        /// A pet starts chasing beyond 20 units and stops only within 20 / 1.5 ≈ 13.3 units, so the
        /// gap keeps it from flipping between modes every frame.
        /// </summary>
        private float followingDistance = 20;
        public float moveSpeed = 3.5f; public float runSpeed = 7f;
        Player player;
        private bool isWatched = false; private float watchTimer = 0;
        private bool catching = false; private bool active = false;
        public float tamePercent = 0f; public GameObject mapTarget;
        void Start() {
            player = GameMaster.Instance.player;
            if (isPet)
                mapTarget.SetActive(true);
        }
        void Update() {
            // While inactive, nothing moves, animates or spawns food.
            if (active) {
                if (!isWatched) {
                    if (!catching) {
                        // moveTimer is set to 3 because the chase branch never counts it down, so
                        // after the chase ends the next timed action comes 3 seconds after the one
                        // fired on arrival.
                        if (DistToPlayer() > followingDistance && isPet){
                            catching = true;
                            agent.speed = runSpeed;
                            moveTimer = 3;
                        }
                        else {
                            if (moveTimer <= 0) {
                                moveTimer = Random.Range(moveTimerMin,moveTimerMax);
                                RandomAction();
                            }
                            else {
                                moveTimer -= Time.deltaTime;
                            }
                        }
                    }
                    else {
                        // Once within about 13.3 units, speed and run animation are restored, the
                        // chase path is dropped and a new wander target is picked at once.
                        if (DistToPlayer() < followingDistance / 1.5f){
                            catching = false;
                            agent.speed = moveSpeed;
                            anim.SetBool("run", false);
                            agent.ResetPath();
                            RandomAction();
                        }
                        else {
                            // The destination is reissued every frame so the chase tracks the
                            // moving player.
                            agent.SetDestination(player.transform.position);
                        }
                    }
                }
                else {
                    // Detect refreshes watchTimer to 0.25 s on every hit, so this branch lasts
                    // until the player has looked away that long; wandering then resumes after 0.5
                    // s.
                    RotateOnPlayer();
                    watchTimer -= Time.deltaTime;
                    if (watchTimer <= 0) {
                        isWatched = false;
                        moveTimer = 0.5f;
                        CanvasMaster.Instance.CloseTame();
                    }
                }
                Anims();
                if (isPet) {
                    foodTimer -= Time.deltaTime;
                    if (foodTimer <= 0) {
                        GenerateFood();
                        foodTimer = generateInterval;
                    }
                }
            }
        }
        /// <summary>
        /// Chooses run or move from whether the agent has a path and whether it is chasing; with no
        /// path, both flags are cleared.
        /// </summary>
        void Anims() {
            if (agent.hasPath) {
                if (catching)
                    anim.SetBool("run",true);
                else
                    anim.SetBool("move",true);
            }
            else {
                anim.SetBool("move",false);
                anim.SetBool("run",false);
            }
        }
        float DistToPlayer() {
            return Vector3.Distance(transform.position, player.transform.position);
        }
        /// <summary>
        /// The base version only wanders; subclasses can override it to do something else when the
        /// timer fires.
        /// </summary>
        protected virtual void RandomAction() {
            RandomMoving();
        }
        protected void RandomMoving() {
            Vector3 finalPos = Vector3.zero;
            if (!isPet)
                finalPos = RayCastInPos(RandomPos());
            else
                finalPos = RayCastInPos(RandomPosAroundPlayer());
            // RayCastInPos returns Vector3.zero when no ground was found, and then the animal
            // keeps its current path until the next action.
            if (finalPos != Vector3.zero)
                agent.SetDestination(finalPos);
        }
        /// <summary>
        /// Picks a ray start within 6 units horizontally of the animal and 2 above it. For example,
        /// dir (0.5, -0.2) at position (10, 0, 10) gives (13, 2, 8.8).
        /// </summary>
        Vector3 RandomPos() {
            Vector3 result;
            const int dist = 6;
            float y = transform.position.y + 2;
            Vector2 dir = Random.insideUnitCircle;
            result = new Vector3(dir.x * dist,y,dir.y * dist);
            result.x += transform.position.x;
            result.z += transform.position.z;
            return result;
        }
        /// <summary>
        /// Same idea around the player with radius 8, so each axis offset lies between 3 and 11
        /// units. For example, dir (0.25, -0.5) gives x offset 2 + 3 = 5 and z offset -4 - 3 = -7.
        /// </summary>
        Vector3 RandomPosAroundPlayer() {
            Vector3 result;
            const int dist = 8;
            float y = player.transform.position.y + 2;
            Vector2 dir = Random.insideUnitCircle;
            result = new Vector3(dir.x * dist, y, dir.y * dist);
            // Keeps the target at least 3 units from the player along x and z.
            if (result.x >= 0)
                result.x += 3;
            else
                result.x -= 3;
            if (result.z >= 0)
                result.z += 3;
            else 
                result.z -= 3;
            result.x += player.transform.position.x;
            result.z += player.transform.position.z;
            return result;
        }
        /// <summary>
        /// Casts 6 units straight down against layers 0, 10 and 12–15 and accepts only colliders
        /// tagged "ground". Since candidates start 2 above the reference height, ground down to 4
        /// below it can be reached.
        /// </summary>
        Vector3 RayCastInPos(Vector3 v) {
            LayerMask mask = 1 << 0 | 1 << 10 | 1 << 12 | 1 << 13 | 1 << 14 | 1 << 15;
            RaycastHit hit;
            if (Physics.Raycast(v, Vector3.down, out hit, 6, mask) && hit.collider.tag == "ground")
                return hit.point;
            return Vector3.zero;
        }
        /// <summary>
        /// Turns only about the vertical axis, covering Time.deltaTime * 10 of the remaining angle
        /// each frame.
        /// </summary>
        void RotateOnPlayer() {
            var dir = player.transform.position;
            dir.y = transform.position.y;
            dir = (dir - transform.position).normalized;
            Quaternion lookRot = Quaternion.LookRotation(new Vector3(dir.x, 0, dir.z));
            transform.rotation = Quaternion.Slerp(transform.rotation, lookRot, Time.deltaTime * 10);
        }
        /// <summary>
        /// The path is cleared so the eat animation plays in place; each call adds 0.5 to
        /// tamePercent.
        /// </summary>
        public void Eat() {
            agent.ResetPath();
            anim.SetBool("move",false);
            anim.SetTrigger("eat");
            tamePercent += 0.5f;
        }
        /// <summary>
        /// Clears the move flag directly because Update, which normally clears it, stops running
        /// once inactive.
        /// </summary>
        public void Active(bool b) {
            active = b;
            if (!b)
                anim.SetBool("move", false);
        }
        /// <summary>
        /// Only the first hit of a watch clears the path and opens the tame panel; later hits just
        /// refresh the 0.25 s timer.
        /// </summary>
        public void Detect(){
            watchTimer = 0.25f;
            if (!isWatched) {
                isWatched = true;
                agent.ResetPath();
                anim.SetBool("move",false);
                if (!isPet)
                    CanvasMaster.Instance.OpenTame(this);
            }
        }
        public void GenerateFood() {
            Instantiate(generatedFood, transform.position, transform.rotation);
        }
        /// <summary>
        /// Registers this animal with PetMaster and reports the tameAnimal quest action.
        /// </summary>
        public void Tame() {
            isPet = true;
            mapTarget.SetActive(true);
            PetMaster.Instance.Tame(this);
            QuestMaster.Instance.DoAction(Actions.tameAnimal);
        }
        public PetData GetData() {
            PetData data = new PetData() {
                type = type,
                position = transform.position,
                rotation = transform.rotation
            };
            return data;
        }
        /// <summary>
        /// Unlike Tame, this does not register with PetMaster or report a quest action.
        /// </summary>
        public void SetData() {
            isPet = true;
            mapTarget.SetActive(true);
        }
    }    
} 
