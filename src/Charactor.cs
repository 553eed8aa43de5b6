/*
 * Runs one wild animal's life cycle: setup of its behavior tree, damage, regeneration, death,
 * respawn, being eaten, and recruitment into the player's clan. Start copies inspector values into
 * the base class and wires the behavior tree, then leaves the tree, animator and agent disabled.
 * Hits go through gethit (at most once per second) or getPowerhit, and both share one path for
 * health packs and death. A dead animal respawns a fresh copy after 4 seconds, can be eaten down
 * through EatObject, or, if it has a Controller, is tagged for JoinClan. FixedUpdate regenerates
 * health on a timer that each hit restarts.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;

public class Charactor: Animal {
	public int speed;
	public int damge;
	/// <summary>
	/// Maximum health; the live value is kept by the base class through getHealth and setHealth,
	/// and refills and regeneration clamp to this.
	/// </summary>
	public float Health;
	/// <summary>
	/// Number of times health refills to full on reaching zero before the animal dies.
	/// </summary>
	public int HealthPack;
	/// <summary>
	/// How many EatObject calls a corpse takes before it is removed.
	/// </summary>
	public int DeadPack;
	public bool IsDeath;
	public bool IsAiActive;
	/// <summary>
	/// Blocks further gethit calls until ResetHit runs one second later; QuickDeath sets it without
	/// scheduling a reset.
	/// </summary>
	public bool ishit;
	public bool isAttacked;
	public Vector3 HealthBarDisplayHeight;
	public  GameObject Follower;
	public string WalkAreaName;
	public SharedGameObjectList AreaList;
	Controller Player;
	GameObject HealthSystem;
	SharedGameObjectList PlayerList;
	public GameObject HitObject;
	LevelManager levelManager;
	public BehaviorTree PartnerAI;
	public BehaviorTree EnemeyAI;

	void Start () {
		setHealthPack(HealthPack);
		setSpeed(speed);
		setHealth(Health);
		setDamageAmount(damge);
		CharactorAnimator = GetComponent<Animator>();
		Player = GameObject.FindWithTag("Player").GetComponent<Controller>();
		if(GameObject.FindWithTag("LevelManager") ){
			levelManager = GameObject.FindWithTag("LevelManager").GetComponent<LevelManager>();
		}

		// An animal carrying its own Controller gets the player target on the separate EnemeyAI
		// tree; others use the tree on this object.
		if(GetComponent<Controller>()){
			EnemeyAI.SetVariableValue("PlayerTarget",Player.gameObject);
		}else{
			transform.GetComponent<BehaviorTree>().SetVariableValue("PlayerTarget",Player.gameObject);
		}


		if(WalkAreaName != string.Empty){
			// GetComponentsInChildren includes the area root itself, so the root is added as a
			// walk point too.
			foreach(Transform sample in GameObject.Find(WalkAreaName).transform.GetComponentsInChildren<Transform>()){
				AreaList.Value.Add(sample.gameObject);
			}
			transform.GetComponent<BehaviorTree>().SetVariable("WalkArea",AreaList);
		}

		if(Follower){
			transform.GetComponent<BehaviorTree>().SetVariableValue("Leader",Follower);
		}

		// Runs last so the variables set above are already stored on the tree when these
		// components are turned off.
		GetComponent<BehaviorTree>().enabled = false;
		GetComponent<Animator>().enabled = false;	
		GetComponent<NavMeshAgent>().enabled = false;	
	}

	/// <summary>
	/// Kills at once and ignores health packs, always using the corpse path; it does not add kill
	/// XP.
	/// </summary>
	public void QuickDeath(){
		SingletonForScripts<SoundManager>.Instance.playAnimalSound("Roar");
		setHealth(0);
		ishit = true;
		IsDeath = true;
		QuestKillDataSend();
		Invoke("initNewAndDestroyOld",4);
		gameObject.tag = "Dead";
		PlayAnimation("Death");
		GetComponent<CapsuleCollider>().enabled = true;
		GetComponent<Rigidbody>().isKinematic = true;
		gameObject.GetComponent<NavMeshAgent>().enabled = false;
		GameObject Blood = (GameObject)Instantiate(Resources.Load("Effects/bloodSpread"),transform.position,Quaternion.identity);
        Blood.transform.parent = gameObject.transform;
	}


	public void gethit(float damageAmount){
		if(!ishit){
			// Restarts the regeneration timer, so health only regrows after a quiet interval
			// following the latest hit.
			Start_Helath();
			PlaySound();
			 if(!HealthSystem){
					HealthSystem = (GameObject)Instantiate(Resources.Load("UIPrefabs/EnemyHealthBar"),Vector3.zero, Quaternion.identity);
					// The bar is removed after 2 seconds, and a later hit spawns a new one.
					Invoke("DestroyHealthSystem",2);
   				}
			ishit = true;
			isAttacked = true;
			setHealth(getHealth() - damageAmount);
			// Random.Range on ints excludes the upper bound, so each hit gives 3 to 6 XP.
			levelManager.IncreaseInXp(Random.Range(3,7));
			Invoke("ResetHit",1);
			if(HealthSystem){
					HealthSystem.transform.GetChild(0).GetComponent<HealthSystem>().SetReferanceHealth(Health,getHealth(),HealthPack,getHealthPack());
			}
			// Example: Health 100, HealthPack 1, damage 120 leaves -20, so one pack is spent and
			// health returns to 100; the next lethal hit kills.
			if(getHealth() <= 0){
					
				if( getHealthPack()> 0){
					setHealthPack(getHealthPack() - 1);
					setHealth(Health);
				}else{
					
					// IsDeath stops kill XP, quest credit and respawn from being granted twice.
					if(!IsDeath){
					  IsDeath = true;
					  levelManager.IncreaseInXp(Constants.XpKillAnimal);
					  QuestKillDataSend();
					  Invoke("initNewAndDestroyOld",4);
					  Destroy(HealthSystem);
					  // A Controller animal becomes recruitable instead of a corpse, so it gets no
					  // blood or collider changes.
					  if( GetComponent<Controller>() ){
						gameObject.tag = "JoinClan";
					    }else{
							GetComponent<CapsuleCollider>().enabled = true;
							GetComponent<Rigidbody>().isKinematic = true;
							gameObject.GetComponent<NavMeshAgent>().enabled = false;
							gameObject.tag = "Dead";
							GameObject Blood = (GameObject)Instantiate(Resources.Load("Effects/bloodSpread"),transform.position,Quaternion.identity);
							Blood.transform.parent = gameObject.transform;
						}
					 }
				}
			}
		}
	}

	/// <summary>
	/// Unlike gethit, there is no ishit guard, so every call deals damage, and the bar lasts only
	/// 0.05 seconds.
	/// </summary>
	public void getPowerhit(float damageAmount){
		 if(!HealthSystem){
				HealthSystem = (GameObject)Instantiate(Resources.Load("UIPrefabs/EnemyHealthBar"),Vector3.zero, Quaternion.identity);
				Invoke("DestroyHealthSystem",0.05f);
   		}
		 PlaySound();
		 Start_Helath();
		  setHealth(getHealth() - damageAmount);
		  levelManager.IncreaseInXp(Random.Range(3,7));
		if(HealthSystem){
					HealthSystem.transform.GetChild(0).GetComponent<HealthSystem>().SetReferanceHealth(Health,getHealth(),HealthPack,getHealthPack());
				}
		if(getHealth() <= 0){

			if( getHealthPack()> 0){
				setHealthPack(getHealthPack() - 1);
				setHealth(Health);
			}else{
				if(!IsDeath){
				  IsDeath = true;
				  levelManager.IncreaseInXp(Constants.XpKillAnimal);
				  QuestKillDataSend();
				  Invoke("initNewAndDestroyOld",4);
				  Destroy(HealthSystem);
				  if(GetComponent<Controller>()){
						gameObject.tag = "JoinClan";
					}else{
						GetComponent<CapsuleCollider>().enabled = true;
						GetComponent<Rigidbody>().isKinematic = true;
						gameObject.GetComponent<NavMeshAgent>().enabled = false;
						gameObject.tag = "Dead";
						// Blood spawns here only when the quality setting allows it.
						if(SingletonForScripts<QualitySetting>.Instance.Blood){
							GameObject Blood = (GameObject)Instantiate(Resources.Load("Effects/bloodSpread"),transform.position,Quaternion.identity);
							Blood.transform.parent = gameObject.transform;
						}	
					}
				}
				
			}
		}
	}

	void initNewAndDestroyOld(){
				// Strips "(Clone)" from the name to find both the prefab and the "<name>Area"
				// object; the copy appears at that area plus an integer offset of -20 to 19 on x
				// and -40 to 39 on z.
				Object.Instantiate(Resources.Load("Prefabs/"+ gameObject.name.Replace("(Clone)",string.Empty)),GameObject.Find(gameObject.name.Replace("(Clone)",string.Empty)+"Area").transform.position + new Vector3(Random.Range(-20,20),0, Random.Range(-40,40)),Quaternion.identity);
	}

    public void EatObject(){
	  // Only corpses tagged "Dead" can be eaten; with DeadPack 3, the third call untags it and
	  // destroys it 2 seconds later.
	  if(gameObject.tag == "Dead"){
		DeadPack--;
		if(DeadPack <= 0){
			  DeadPack = 0 ;
			  gameObject.tag = "Untagged";
			  SingletonForScripts<UIReferenceManager>.Instance.HideButton("Eat");
			  gameObject.GetComponent<CapsuleCollider>().enabled = false;
			  gameObject.GetComponent<NavMeshAgent>().enabled = false;
			  gameObject.GetComponent<Rigidbody>().isKinematic = false;
			  SingletonForScripts<QuestManager>.Instance.EatQuestCheck(gameObject.name);
			  Destroy(gameObject,2);
		   }
		}	
	}

	public void ResetHit(){
		ishit = false;
	}

	public void DestroyHealthSystem(){
		Destroy(HealthSystem);
	}

	public void Attack(){
		// Looks the player up again on every call and deals this animal's damge.
		if(GameObject.FindWithTag("Player")){
		   PlaySound();	
		   Player = GameObject.FindWithTag("Player").GetComponent<Controller>(); 
		   HitObject = Player.gameObject;
		   Player.gethit(damge);
		}
	}

	void FixedUpdate(){
		// Dead animals never regenerate, even when a health pack refill has left them below
		// maximum.
		if(IsDeath){
			return;
		}
		if(getHealth() < Health){
			Update_IncreaseHelath();
		}
	}

	public void Start_Helath ()
	{
		// The interval between regeneration ticks is a tenth of the shared constant.
		Healthdelay = Constants.IncreaseEnemyHealthBy / 10;
		HealthStartTime = Time.time;
	}

	public void Update_IncreaseHelath ()
	{
		HealthcurrentTime = Time.time - HealthStartTime;
		IncreseInHealth(HealthTimeRecord());
	}

	public float HealthTimeRecord ()
	{
		// Once the interval has passed, this returns one tick and restarts the timer; otherwise it
		// returns 0.
		if (HealthcurrentTime > Healthdelay) {
			HealthcurrentTime = 0f;
			HealthStartTime = Time.time;
			return HealthIncreaseby;
		}
		return 0f;
	}
	
	public void IncreseInHealth (float Value)
	{
		// Health at zero or below is not raised, so regeneration cannot bring back a dead animal;
		// the result never exceeds Health.
		if(getHealth() > 0){
			setHealth( getHealth() + Value);
			if (getHealth() >= Health) {
				setHealth( Health);
			
			}
		}
	}

	public void JoinClan(){
		// The same random name is used for both the object and the Controller; the save key is
		// this object's name plus a new GUID, so each recruit keeps its own.
		string Name = Constants.Lion_Names[Random.Range(0,Constants.Lion_Names.Length)];
	// The sex of this animal's Controller chooses the partner prefab.
	if(GetComponent<Controller>().isFemale == false){
			GameObject Lion = (GameObject)Instantiate(Resources.Load("Prefabs/LionPartner"),transform.position,transform.rotation);
			Lion.GetComponent<Controller>().Name = Name; 
			Lion.name = Name;
			Lion.GetComponent<Controller>().DataKey = gameObject.name + System.Guid.NewGuid();
			Lion.GetComponent<Controller>().SaveData();
		}else if(GetComponent<Controller>().isFemale){
			GameObject Lioness = (GameObject)Instantiate(Resources.Load("Prefabs/lionessPartner"),transform.position,transform.rotation);
			Lioness.GetComponent<Controller>().Name = Name; 
			Lioness.name = Name;
			Lioness.GetComponent<Controller>().DataKey = gameObject.name + System.Guid.NewGuid();
			Lioness.GetComponent<Controller>().SaveData();
		}
		// Saves the player after the new partner has saved its own data, then removes this wild
		// copy.
		GameObject.FindWithTag("Player").GetComponent<Controller>().SaveData();
		Destroy(gameObject);
	}

	private void QuestKillDataSend(){
		SingletonForScripts<QuestManager>.Instance.KillQuestCheck(gameObject.name);
		
	}

	 /// <summary>
	 /// Health gained on each regeneration tick.
	 /// </summary>
	 float HealthIncreaseby = 0.01f;
	 float HealthStartTime;
	 float Healthdelay; 
	 float HealthcurrentTime;
	 /// <summary>
	 /// Speed from the behavior tree just before entering water, put back on exit.
	 /// </summary>
	 float storeSpeed;
	 private void OnTriggerEnter(Collider other) {
		 if(other.gameObject.tag == "Water"){
			// Sinks the agent while it is in water and caps the tree's speed at 3.
			GetComponent<NavMeshAgent>().baseOffset = -0.5f;
			storeSpeed = (float)GetComponent<BehaviorTree>().GetVariable("Speed").GetValue();
			GetComponent<BehaviorTree>().SetVariableValue("Speed", 3f);
		 }	
	 }

	 private void OnTriggerExit(Collider other) {
		 if(other.gameObject.tag == "Water"){
			GetComponent<NavMeshAgent>().baseOffset = -0.03f;
			GetComponent<BehaviorTree>().SetVariableValue("Speed", storeSpeed);
		 }	
	 }

	public void PlaySound(){
		// Every matching substring plays a sound, so a name containing "Lioness" also matches
		// "Lion" and plays Roar twice plus the Lioness sound.
		if(gameObject.name.Contains("Lion")){
			 SingletonForScripts<SoundManager>.Instance.playAnimalSound("Roar");
		}

		if(gameObject.name.Contains("Lioness")){
			 SingletonForScripts<SoundManager>.Instance.playAnimalSound("Roar");
		}
		if(gameObject.name.Contains("Stag")){
			 SingletonForScripts<SoundManager>.Instance.playAnimalSound("Stag");
		}
		if(gameObject.name.Contains("Deer")){
			 SingletonForScripts<SoundManager>.Instance.playAnimalSound("Stag");
		}

		if(gameObject.name.Contains("RHINOCEROS")){
			 SingletonForScripts<SoundManager>.Instance.playAnimalSound("Rhino");
		}

		if(gameObject.name.Contains("Lioness")){
			 SingletonForScripts<SoundManager>.Instance.playAnimalSound("Lioness");
		}

		if(gameObject.name.Contains("Elephant")){
			 SingletonForScripts<SoundManager>.Instance.playAnimalSound("Elephant");
		}

		if(gameObject.name.Contains("Zebra")){
			 SingletonForScripts<SoundManager>.Instance.playAnimalSound("Zebra");
		}

		if(gameObject.name.Contains("Fox")){
			 SingletonForScripts<SoundManager>.Instance.playAnimalSound("Fox");
		}

		if(gameObject.name.Contains("Leopard")){
			 SingletonForScripts<SoundManager>.Instance.playAnimalSound("Leopard");
		}

		if(gameObject.name.Contains("Hyena")){
			 SingletonForScripts<SoundManager>.Instance.playAnimalSound("Hyena");
		}

		if(gameObject.name.Contains("Rabbit")){
			 SingletonForScripts<SoundManager>.Instance.playAnimalSound("Rabbit");
		}

		if(gameObject.name.Contains("Rabbit")){
			 SingletonForScripts<SoundManager>.Instance.playAnimalSound("Rabbit");
		}

		if(gameObject.name.Contains("Buffalo")){
			 SingletonForScripts<SoundManager>.Instance.playAnimalSound("Buffalo");
		}
		
	}
}
