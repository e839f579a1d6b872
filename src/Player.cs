/*
 * Holds the player's health, satiety, coins and experience, and refreshes the HUD through
 * CanvasMaster after each change. It also drives the animator of the chosen skin. Init must run
 * before Update, because it caches the controller and animator that the run animation reads. A
 * timer in Update drains satiety every 30 seconds, and health once satiety is empty; at 0 health
 * the death screen opens, and RiseHere or RiseInCamp refill both stats. GetData and SetData copy
 * the stats, pose and current weapon to and from PlayerData.
 */
using UnityEngine;
using UnityStandardAssets.Characters.FirstPerson;

namespace Game3
{
    public class Player : MonoBehaviour , DamagableObject
    {
        private int hp = 10;
        private int maxHp = 10;
        private int satiety = 10;
        private int maxSatiety = 10;
        private int coins = 0;
        public int xp = 0;
        public CanvasMaster canvasMaster;
        public WeaponMaster weaponMaster;
        public Skins skin;
        private FirstPersonController fps;
        private Animator anim;
        public GameObject kidMesh;
        public GameObject girlMesh;
        public void Init(){
            canvasMaster.RefreshCoins(coins, xp);
            fps = GetComponent<FirstPersonController>();
            anim = kidMesh.GetComponent<Animator>();
            GameObject pick = null;
            // The PlayerPrefs key pick chooses the skin: 1 is girl and 2 is kid.
            if (PlayerPrefs.GetInt("pick") == 1){
                pick = girlMesh;
                skin = Skins.girl;
            }
            else if(PlayerPrefs.GetInt("pick") == 2){
                pick = kidMesh;
                skin = Skins.kid;
            }
            pick.SetActive(true);
            anim = pick.GetComponent<Animator>();
        }
        void Update() {
            hungerTimer -= Time.deltaTime;
            if (hungerTimer <= 0){
                Hunger();
                hungerTimer = hungerDelay;
            }
            RunAnimation();
        }
        /// <summary>
        /// Seconds between hunger ticks; hungerTimer counts down to zero and is then reset to this
        /// value.
        /// </summary>
        private float hungerDelay = 30;
        private float hungerTimer = 30;
        public int GetCoins(){
            return coins;
        }
        public int GetHp(){
            return hp;
        }

        /// <summary>
        /// Refuses any change that would make coins negative and returns false, so with 5 coins a
        /// change of -7 fails and leaves 5. Gains also grant the same amount of experience.
        /// </summary>
        public bool ChangeCoinsNumber(int n){
            if (coins + n >= 0){
                coins += n;
                if (n > 0) GetXp(n);
                canvasMaster.RefreshCoins(coins, xp);
                return true;
            }
            else{
                return false;
            }
        }
        public void GetXp(int _xp){
            xp += _xp;
            canvasMaster.RefreshCoins(coins, xp);
            // This is checked on every gain, so the getScore action is sent again each time
            // experience grows while it is at or above 1000.
            if (xp >= 1000) QuestMaster.Instance.DoAction(Actions.getScore);
        }

        private void Hunger(){
            // Hunger uses up satiety first. Only at 0 satiety does a tick cost 1 health, so a full
            // satiety of 10 lasts 300 seconds before damage starts.
            if(satiety >= 1){
                satiety--;
            }
            else {
                GetDamage(1);
            }
            canvasMaster.RefreshStats(hp, satiety);
        }

        public void Eat(int e){
            satiety += e;
            if(satiety > maxSatiety){
                satiety = maxSatiety;
            }
            canvasMaster.RefreshStats(hp, satiety);
        }

        public void Heal(int h){
            hp += h;
            if(hp > maxHp){
                hp = maxHp;
            }
            canvasMaster.RefreshStats(hp, satiety);
        }
        private void Death(){
            canvasMaster.Death();
        }

        public void RiseHere(){
            Rise();
        }
        public void RiseInCamp(){
            Tent tent = FindObjectOfType<Tent>();
            // The tent is used only if it was built and one still exists in the scene; otherwise
            // the player goes back to the start position.
            if (GameMaster.Instance.haveTent && tent != null){
                transform.position = tent.transform.position;
            }
            else{
                transform.position = GameMaster.Instance.startPosition.position;
            }
            Rise();
        }

        private void Rise(){
            // Both maxima are 10 and Eat and Heal clamp, so rising always leaves health and
            // satiety full.
            Eat(maxSatiety);
            Heal(maxSatiety);
        }

        public bool IsFps(){
            return MouseLook.isFps;
        }

        public void AttackAnimation(){
            anim.SetTrigger("attack");
        }
        public void RunAnimation(){
            // The run flag is set only in third-person view, from whether the controller has any
            // movement input.
            if (!IsFps()){
                if (fps.m_Input != Vector2.zero){
                    anim.SetBool("run", true);
                }
                else{
                    anim.SetBool("run", false);
                }
            }
        }
        /// <summary>
        /// After the view switches, ChangeWeapon is called with the weapon already held.
        /// </summary>
        public void ChangeView(){
            fps.m_MouseLook.ChangeView();
            weaponMaster.ChangeWeapon(weaponMaster.currentWeapon.type);
        }

        public void GetDamage(int d) {
            hp -= d;
            canvasMaster.RefreshStats(hp, satiety);
            canvasMaster.ReceiveDamage();
            // Health is clamped to 0, so a dead player's saved health is exactly 0, and SetData
            // tests for that value.
            if(hp <= 0) {
                hp = 0;
                Death();
            }
        }

        public bool IsResource() {
            return false;
        }

        public PlayerData GetData(){
            PlayerData d = new PlayerData();
            d.position = transform.position;
            d.rotation = transform.rotation;
            d.coins = coins;
            d.xp = xp;
            d.hp = hp;
            d.satiety = satiety;
            d.currentWeapon = weaponMaster.currentWeapon.type;
            return d;
        }
        public void SetData(PlayerData d){
            transform.position = d.position;
            transform.rotation = d.rotation;
            coins = d.coins;
            hp = d.hp;
            xp = d.xp;
            satiety = d.satiety;
            weaponMaster.ChangeWeapon(d.currentWeapon);
            canvasMaster.RefreshStats(hp, satiety);
            // A save taken while dead, with health 0, puts the player back at the camp with full
            // stats.
            if(hp == 0) RiseInCamp();
        }
    }

    [System.Serializable]
    public class PlayerData{
        public Vector3 position;
        public Quaternion rotation;
        public int coins;
        public int xp;
        public int hp;
        public int satiety;
        public ItemType currentWeapon;
    }

}
