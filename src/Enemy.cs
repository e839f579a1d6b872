/*
 * Regular enemy with three modes in Update, all gated by the active flag that Active sets. It
 * wanders to a random ground point every 6–10 s, chases once EnemyAgrTrigger calls Agr, and
 * attacks with a delayed raycast within attackDistance. Chasing gives up beyond stopAgrDistance.
 * Dying, either from damage or from EnemyMaster's Vanish, first removes the enemy from
 * EnemyMaster's list, then turns off its collider and agent and destroys it two seconds later;
 * particles spawn only when damage caused the death.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

namespace Game3 {
    public class Enemy : MonoBehaviour, DamagableObject, ActiveTriggerInteface {
        /// <summary>
        /// active starts false, so the enemy does nothing until Active(true) is called.
        /// </summary>
        private bool active, agr;
        public int maxHp = 6, damage = 1, hp;
        public float attackDistance = 1.5f, attackCd = 1,
            moveSpeed = 3.5f, runSpeed = 7,
            moveTimerMin = 6, moveTimerMax = 10;
        private float stopAgrDistance = 20;
        private float attackTimer,moveTimer;

        public GameObject deathParticles;

        private Animator anim;
        private NavMeshAgent agent;

        private Player player;
        // Start is called before the first frame update
        private void Start() {
            hp = maxHp;
            anim = GetComponent<Animator>();
            agent = GetComponent<NavMeshAgent>();
            player = GameMaster.Instance.player;
        }

        private void Update() {
            if(active) {
                if(agr) {
                    // In range, it stops moving, turns toward the player and attacks once the
                    // cooldown has run out.
                    if(DistToPlayer() <= attackDistance) {
                        if(agent.hasPath) agent.ResetPath();
                        RotateOnPlayer();
                        if(attackTimer <= 0) StartCoroutine(Attack());
                    } else {
                        agent.SetDestination(player.transform.position);
                        // The chase ends at 20 units, and only the speed drops back to walking, so
                        // the agent keeps its last destination.
                        if(DistToPlayer() >= stopAgrDistance) StopAgr();
                    }
                    // The cooldown counts down in every aggro frame, in range or not, and can dip
                    // up to one frame's time below 0.
                    if(attackTimer >= 0) attackTimer -= Time.deltaTime;
                } else {
                    // moveTimer starts at 0, so the first idle active frame already picks a wander
                    // point.
                    moveTimer -= Time.deltaTime;
                    if(moveTimer <= 0) RandomMoving();
                }
                Anims();
            }
        }

        private void Anims() {
            if(agent.hasPath) anim.SetBool("move", true);
            else anim.SetBool("move", false);
        }

        private float DistToPlayer() {
            return Vector3.Distance(transform.position, player.transform.position);
        }

        private void RotateOnPlayer() {
            Vector3 pos = player.transform.position;
            pos.y = transform.position.y;
            Vector3 dir = (pos-transform.position).normalized;
            Quaternion rot = Quaternion.LookRotation(new Vector3(dir.x, 0, dir.z));
            // A Slerp fraction of 15·deltaTime covers about a quarter of the remaining angle per
            // frame at 60 fps.
            transform.rotation = Quaternion.Slerp(transform.rotation, rot, Time.deltaTime*15);
        }


        /// <summary>
        /// A failed ground probe still resets moveTimer, so the next try comes 6–10 s later; the
        /// destination is set only while the agent is enabled.
        /// </summary>
        protected void RandomMoving() {
            Vector3 pos = RayCastInPos(RandomPos());
            if (pos != Vector3.zero)
            {
                if(agent.enabled) agent.SetDestination(pos);
            }
            moveTimer = Random.Range(moveTimerMin, moveTimerMax);
        }

        private Vector3 RayCastInPos(Vector3 v)
        {
            LayerMask layer = (1<<0)| (1 << 10)|(1 << 12)|(1 << 13)|(1 << 14)|(1 << 15);
            RaycastHit hit;
            // The probe starts 2 above the enemy and reaches 6 down, so ground up to 4 below the
            // enemy is found; only colliders tagged ground count, and Vector3.zero means no usable
            // point.
            if(Physics.Raycast(v, Vector3.down, out hit, 6,layer))
            {
                if(hit.collider.tag == "ground")
                {
                    return hit.point;
                }
            }

            return Vector3.zero;
        }

        private Vector3 RandomPos()
        {
            Vector3 pos;
            float radius = 6;
            float y = transform.position.y+2;
            Vector2 xz = Random.insideUnitCircle;

            pos = new Vector3(xz.x * radius, y, xz.y * radius);
            pos.x += transform.position.x;
            pos.z += transform.position.z;
            return pos;
        }

        /// <summary>
        /// Returns true when farther than dist from the player; EnemyMaster vanishes only these
        /// enemies.
        /// </summary>
        public bool CheckDistanceToVanish(float dist) {
            return DistToPlayer() > dist;
        }
        private void StopAgr() {
            agr = false;
            agent.speed = moveSpeed;
        }

        public void Agr()
        {
            agr = true;
            agent.speed = runSpeed;
        }

        private System.Collections.IEnumerator Attack()
        {
            attackTimer = attackCd;
            // Integer Random.Range leaves out the max, so this picks attack1, attack2 or attack3.
            int attackNumber = Random.Range(1, 4);
            anim.SetTrigger("attack"+attackNumber.ToString());
            // The hit check runs 0.25 s after the trigger, from 1 above where the enemy stood when
            // the attack began, along its facing at check time, over attackDistance+1 (2.5 by
            // default); damage applies only if the first collider hit is the Player.
            LayerMask layer = (1 << 0) | (1 << 10) | (1 << 12) | (1 << 14) | (1 << 15);
            Vector3 source = transform.position;
            source.y += 1;
            yield return new WaitForSeconds(0.25f);
            RaycastHit hit;
            if (Physics.Raycast(source, transform.forward, out hit, attackDistance+1, layer))
            {
                Player player = hit.collider.GetComponent<Player>();
                if(player!=null)
                {
                    player.GetDamage(damage);
                }
            }
        }

        public void GetDamage(int damage)
        {
            hp -= damage; 
            if (hp <= 0)
            {
                StartCoroutine(Die(true));
            }
            else
            {
                anim.SetTrigger("takeDamage");
            }
        }

        /// <summary>
        /// Takes the same death path as a kill, but with no particles.
        /// </summary>
        public void Vanish()
        {
            StartCoroutine(Die(false));
        }

        private System.Collections.IEnumerator Die(bool fromPlayer)
        {
            // Removal from EnemyMaster's list comes first, which keeps the backward loop in
            // VanishEnemies valid.
            EnemyMaster.Instance.EnemyIsDead(this);
            active = false;
            anim.SetTrigger("die");
            GetComponent<BoxCollider>().enabled = false;
            agent.enabled = false;
            yield return new WaitForSeconds(0.5f);
            if(fromPlayer) Instantiate(deathParticles, transform.position, transform.rotation);
            yield return new WaitForSeconds(1.5f);
            Destroy(gameObject);
        }

        public void Active(bool b)
        {
            active = b;
        }
    }
}
