/*
 * Boss enemy run by a per-frame state machine on a NavMeshAgent. Once DragonAttackTrigger sets
 * agr, it breathes fire at mid range, bites at close range, then flies to a random ground point
 * near the player before attacking again, and it chases briefly when the player steps out of bite
 * range. The relocate and chase flags pause the attack logic until that move ends, and FireBreath,
 * Relocate and Chase each reset their own timers. IsFlying switches the animator state and agent
 * speed. Damage comes in through GetDamage until Death turns off the colliders and agent and
 * destroys the object two seconds later.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

namespace Game3
{
    public class Dragon : MonoBehaviour, DamagableObject
    {
        public int maxHp = 10,moveSpeed = 5, flySpeed = 15;
        /// <summary>
        /// These ranges split the attack logic: within biteDistance (5) it bites, between 5 and
        /// breathDistance (15) it breathes fire, and beyond 15 it only ends a running breath; the
        /// times are seconds of Time.deltaTime.
        /// </summary>
        private float breathRotateSpeed = 2, attackRotateSpeed = 7, breathDistance = 15,biteDistance = 5,
            fireBreathTime = 5, attackTime = 5, chaseTime = 3, biteTime = 1.25f;
        public Animator anim;
        private NavMeshAgent agent;
        public BoxCollider[] colls;
        public Collider agrTrigger;
        public ParticleSystem flame;
        public DragonFireBreath fireBreath;
        public DragonCanvas dragonCanvas;

        public GameObject deathParticles;

        private bool agr;
        private int hp;

        private float breathTimer, attackTimer, chaseTimer, biteTimer;
        private bool fireBreathing, biteAttacking, relocate, chase;

        private Player player;
        // Start is called before the first frame update
        private void Start()
        {
            player = GameMaster.Instance.player;
            agent = GetComponent<NavMeshAgent>();
            // agent must already be fetched here because IsFlying writes agent.speed; starting in
            // flight sets it to flySpeed.
            IsFlying(true);
            hp = maxHp;
            dragonCanvas.SetHp(hp, maxHp);
        }

        private void Update()
        {
            if(agr)
            {
                float distance = DistToPlayer();

                // Attack logic runs only while the dragon is neither moving to a relocation point
                // nor chasing.
                if(!relocate && !chase)
                {
                    if (distance < breathDistance)
                    {
                        // Once a bite phase starts, biteAttacking keeps this branch running even
                        // if the player backs off, so the out-of-range check below can hand over
                        // to a chase.
                        if(distance <= biteDistance || biteAttacking)
                        {
                            if(!biteAttacking)
                            {
                                biteAttacking = true;
                            }
                            if (fireBreathing) FireBreath(false);
                            RotateOnPlayer(attackRotateSpeed);
                            // Both timers advance together: with biteTime 1.25 and attackTime 5, a
                            // bite phase lasts about 5 s and fits three or four bites before the
                            // dragon relocates.
                            attackTimer += Time.deltaTime;
                            biteTimer += Time.deltaTime;
                            if (biteTimer > biteTime) Bite();
                            if (attackTimer >= attackTime)
                            {
                                attackTimer = 0;
                                Relocate(true);
                            }
                            // Relocation wins: a chase starts only if this same frame did not
                            // already begin a relocation.
                            if(distance > biteDistance && !relocate)
                            {
                                attackTimer = 0;
                                biteAttacking = false;
                                Chase(true);
                            }
                        }
                        else
                        {
                            // At mid range the breath starts once, and the dragon turns slowly
                            // (speed 2) to track the player; after fireBreathTime (5 s) it stops
                            // and relocates.
                            if (!fireBreathing) FireBreath(true);
                            RotateOnPlayer(breathRotateSpeed);
                            breathTimer += Time.deltaTime;
                            if (breathTimer > fireBreathTime)
                            {
                                FireBreath(false);
                                Relocate(true);
                            }
                        }
                    }
                    else
                    {
                        // If the player leaves breathDistance during a breath, the dragon stops
                        // and repositions rather than idling.
                        if(fireBreathing)
                        {
                            FireBreath(false);
                            Relocate(true);
                        }
                    }
                }
                else
                {
                    // A relocation ends when the agent has no path left, and Relocate(false) lands
                    // the dragon through IsFlying(false).
                    if (relocate && !agent.hasPath) Relocate(false);
                    if(chase)
                    {
                        agent.SetDestination(player.transform.position);
                        chaseTimer += Time.deltaTime;
                        if (chaseTimer > chaseTime) Chase(false);
                        // Reaching bite range ends the chase early, so the next frame enters the
                        // bite branch.
                        if (distance <= biteDistance)
                        {
                            agent.ResetPath();
                            Chase(false);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Always resets breathTimer, so each breath lasts a full fireBreathTime; starting a breath
        /// lands the dragon and cancels any bite phase.
        /// </summary>
        private void FireBreath(bool b)
        {
            fireBreathing = b;
            fireBreath.Breathing(b);
            breathTimer = 0;
            if (b)
            {
                IsFlying(false);

                biteAttacking = false;
            }
        }

        /// <summary>
        /// Relocate(true) takes off and picks a random destination, Relocate(false) lands, and
        /// either way the bite phase ends.
        /// </summary>
        private void Relocate(bool b)
        {
            biteAttacking = false;
            relocate = b;
            IsFlying(b);
            if (b) RandomMoving();
        }

        /// <summary>
        /// Only sets the flag, resets chaseTimer and drives the move animation; Update refreshes
        /// the destination each frame while chasing.
        /// </summary>
        private void Chase(bool b)
        {
            chase = b;
            chaseTimer = 0;
            if (b)
            {
                anim.SetBool("move", true);
                
            }
            else anim.SetBool("move", false);
        }

        /// <summary>
        /// Landing also starts a short LookAtPlayer turn, so the dragon faces the player when it
        /// touches down.
        /// </summary>
        public void IsFlying(bool f)
        {
            anim.SetBool("fly", f);
            if (f) agent.speed = flySpeed;
            else
            {
                agent.speed = moveSpeed;
                StartCoroutine(LookAtPlayer());
            }
        }

        private System.Collections.IEnumerator LookAtPlayer()
        {
            // The do-while rotates for at least one frame; at speed 30 the Slerp fraction is about
            // 0.5 per frame at 60 fps, so 0.2 s nearly finishes the turn.
            float timer = 0.2f;
            do
            {
                timer -= Time.deltaTime;
                RotateOnPlayer(30);
                yield return null;
            } while (timer > 0);
        }

        /// <summary>
        /// biteTimer resets here, and the hit check waits 0.5 s inside Biting.
        /// </summary>
        private void Bite()
        {
            biteTimer = 0;
            anim.SetTrigger("biteAttack");
            StartCoroutine(Biting());
        }

        private System.Collections.IEnumerator Biting()
        {
            yield return new WaitForSeconds(0.5f);
            Vector3 source = fireBreath.transform.position,
                dir = (player.transform.position - source).normalized;
            // Only layer 12 is tested: any collider on it within 3 units of the fireBreath
            // position, toward the player, makes the player take 1 damage.
            LayerMask layer = 1 << 12;
            if (Physics.Raycast(source, dir, 3, layer))
            {
                player.GetDamage(1);
            }
            Debug.DrawRay(source, dir, Color.red, 1);
        }

        public void GetDamage(int damage)
        {
            hp -= damage;
            dragonCanvas.SetHp(hp, maxHp);
            // A killing hit hands off to Death; the canvas has already received the value from
            // before the clamp.
            if(hp<=0)
            {
                hp = 0;
                Death();
            }
        }

        private void Death()
        {
            // Stops all behaviour: Update does nothing once agr is false, the agent and colliders
            // are switched off, and Die spawns particles at 0.5 s and destroys the object at 2 s.
            agrTrigger.enabled = false;
            agr = false;
            flame.Stop();
            fireBreath.Breathing(false);
            agent.ResetPath();
            agent.enabled = false;
            anim.SetTrigger("die");
            dragonCanvas.CanvasEnabled(false);
            for (int i = 0; i < colls.Length; i++) colls[i].enabled = false;
            StartCoroutine(Die());
        }

        private System.Collections.IEnumerator Die()
        {
            yield return new WaitForSeconds(0.5f);
            Instantiate(deathParticles, transform.position, Quaternion.Euler(Vector3.zero));
            yield return new WaitForSeconds(1.5f);
            Destroy(gameObject);
        }

        private float DistToPlayer()
        {
            return Vector3.Distance(transform.position, player.transform.position);
        }

        /// <summary>
        /// Flattens the target to the dragon's height so it turns only around the vertical axis; at
        /// speed 7 and 60 fps, each frame covers about 12% of the remaining angle.
        /// </summary>
        private void RotateOnPlayer(float speed)
        {
            Vector3 pos = player.transform.position;
            pos.y = transform.position.y;
            Vector3 dir = (pos - transform.position).normalized;
            Quaternion rot = Quaternion.LookRotation(new Vector3(dir.x, 0, dir.z));
            transform.rotation = Quaternion.Slerp(transform.rotation, rot, Time.deltaTime * speed);
        }

        /// <summary>
        /// Tries up to ten random candidates, and the first one that reaches ground becomes the
        /// destination; if all ten fail, no destination is set.
        /// </summary>
        private void RandomMoving()
        {
            Vector3 pos = Vector3.zero;
            for (int i = 0; i < 10; i++)
            {
                pos = RayCastInPos(RandomPos());
                if (pos != Vector3.zero)
                {
                    agent.SetDestination(pos);
                    break;
                }
            }
        }

        /// <summary>
        /// Casts 20 units down and accepts only colliders tagged ground, with Vector3.zero meaning
        /// no usable point; since RandomPos starts 10 above the dragon, ground down to 10 below the
        /// dragon is found.
        /// </summary>
        private Vector3 RayCastInPos(Vector3 v)
        {
            LayerMask layer = (1 << 0) | (1 << 10) | (1 << 12) | (1 << 14) | (1 << 15);
            RaycastHit hit;
            if (Physics.Raycast(v, Vector3.down, out hit, 20, layer))
            {
                if (hit.collider.tag == "ground")
                {
                    return hit.point;
                }
            }

            return Vector3.zero;
        }

        /// <summary>
        /// Picks a point around the player's x and z, 10 above the dragon's current height; x and z
        /// each end up 10 to 15 units from the player.
        /// </summary>
        private Vector3 RandomPos()
        {
            Vector3 pos;
            float radius = 5.0f, y = transform.position.y + 10;
            Vector2 xz = Random.insideUnitCircle;

            pos = new Vector3(xz.x * radius, y, xz.y * radius);
            if (pos.x >= 0) pos.x += 10;
            else pos.x -= 10;
            if (pos.z >= 0) pos.z += 10;
            else pos.z -= 10;
            pos.x += player.transform.position.x;
            pos.z += player.transform.position.z;
            return pos;
        }

        /// <summary>
        /// Called by DragonAttackTrigger; leaving the trigger clears the path, stops the breath and
        /// returns the dragon to flight.
        /// </summary>
        public void Triggered(bool b)
        {
            agr = b;
            if (!b) StopAgr();
        }

        private void StopAgr()
        {
            agent.ResetPath();
            FireBreath(false);
            IsFlying(true);
        }
    }
}
