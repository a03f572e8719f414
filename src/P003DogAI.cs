/*
 * Drives a dog character in a feeding scene: it idles with random sit or bark animations, reacts
 * to the scene's touch, food and water events, runs along a NavMesh to dropped food or a pour
 * target, eats or drinks, and then returns to the scene centre. Scene events and
 * animation-completed callbacks chain each step: a handler subscribes the next handler and
 * unsubscribes itself. OnTick polls the flags bFindTarget, bMoveToCenter and bMoveToPour each
 * frame to steer the agent. SuperAwake must run first to create the agent and targets, and scene
 * subscriptions are made 0.5 s later in WaitForInit. The public events report eating, drinking and
 * arrival at the centre.
 */
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class P003DogAI : Dog
{
    /// <summary>
    /// Parameterless signature shared by every outward notification this dog raises.
    /// </summary>
    public delegate void DogEvent();
    
    /// <summary>
    /// Raised from OnAniEatCompleted, after the eat animation ends.
    /// </summary>
    public event DogEvent OnEatOver;
    /// <summary>
    /// Raised once the dog has reached the centre and finished turning.
    /// </summary>
    public event DogEvent OnMoveToCenterOver;
    /// <summary>
    /// Raised from OnAniDrinkCompleted, when the drinking animation ends.
    /// </summary>
    public event DogEvent OnDrinkOver;
	/// <summary>
	/// Raised 0.5 s after the dog reaches the pour target.
	/// </summary>
	public event DogEvent OnBeginToDrink;
    /// <summary>
    /// Raised from DogEatFood, when the food starts shrinking away.
    /// </summary>
    public event DogEvent OnBeginToEat;
    
    /// <summary>
    /// Spawns the dog with no offset by forwarding to the three-argument overload.
    /// </summary>
    public static P003DogAI Generate( int key, GameObject parent )
    {
        return Generate( key, parent, Vector3.zero );
    }                 
    
    public static P003DogAI Generate( int key, GameObject parent, Vector3 offset )
    {
        return Generate<P003DogAI>( key, parent, offset );
    }    
    
    /// <summary>
    /// Forwards to the base generic Replace, passing autoDesrotyTarget through unchanged.
    /// </summary>
    public static P003DogAI Replace( int key, GameObject replaceTarget, bool autoDesrotyTarget = true )
    {
        return Replace<P003DogAI>( key, replaceTarget, autoDesrotyTarget );
    }

    /// <summary>
    /// Scene that supplies events, CurrFood, mFoodID and mCenterPos; it must be assigned within 0.5
    /// s of awake, because WaitForInit dereferences it.
    /// </summary>
    public P003Scene P003Scene_{get; set;}

    /// <summary>
    /// Empty marker under "Art" that is used as the agent's destination while chasing food; it is
    /// repositioned every tick.
    /// </summary>
    protected GameObject RealTarget;
    /// <summary>
    /// Found by name under "Art"; when it is null, OnTick never drives the drink movement.
    /// </summary>
    protected GameObject PourTarget;
    /// <summary>
    /// FoodGroup particle instance that tracks the food on the ground plane until
    /// HideDropFoodEffect shrinks and destroys it.
    /// </summary>
    protected GameObject mDropEffect;

    protected Vector3 mCurFoodPos = Vector3.zero;

    /// <summary>
    /// Set when the current food first lands, so that landing is handled only once per food; it is
    /// reset in RunToCenter.
    /// </summary>
    bool bFindFood = false;
    /// <summary>
    /// Set when the food strikes a collider whose name starts with "100"; it forces the
    /// rotate-and-eat approach.
    /// </summary>
    bool bHited = false;
    /// <summary>
    /// While true, OnTick keeps chasing the food; it is cleared on arrival, so the arrival code
    /// runs once.
    /// </summary>
    protected bool bFindTarget = false;
    protected bool bMoveToCenter = false;
    protected bool bMoveToPour = false;
    protected bool bTouchedDog = false;
    protected bool bRotateDog = false;
    /// <summary>
    /// Dog-to-food distance measured at landing; below 0.6 it selects DogRunRotateToEat instead of
    /// DogRunToEat.
    /// </summary>
    float mDistace;

    protected NavMeshAgent mAgent;
    /// <summary>
    /// Five mouth particle systems; the entry at index n is used for food ID n + 1.
    /// </summary>
    protected List<ParticleSystem> mEatEffect = new List<ParticleSystem>();

    /// <summary>
    /// The agent must exist before WaitForInit swaps its collider, so InitNavAgent runs first, and
    /// scene hookup is deferred by 0.5 s.
    /// </summary>
    protected override void SuperAwake()
    {
        base.SuperAwake();

        InitNavAgent();
        InitTarget();

        StartPlayAnimation();
        Invoke("WaitForInit", 0.5f);
    }

    protected override void SuperStart()
    {
        base.SuperStart();
    }

    /// <summary>
    /// Speed is set and then zeroed after Stop, so the dog stays still until WaitForFindFood or
    /// OnEventPourCompleted restores speed 1; stoppingDistance 0 lets the agent close the 0.01
    /// drink threshold.
    /// </summary>
    protected void InitNavAgent()
    {
        mAgent = gameObject.AddComponent<NavMeshAgent>();
        mAgent.radius = 0.25f;

        mAgent.speed = 1f;
        mAgent.angularSpeed = 360;
        mAgent.acceleration = 100;
        mAgent.stoppingDistance = 0f;

        mAgent.Stop();
        mAgent.speed = 0f;
    }

    /// <summary>
    /// Both lookups need an active object named "Art" in the scene; otherwise the parent assignment
    /// throws.
    /// </summary>
    protected void InitTarget()
    {
        RealTarget = new GameObject();
        RealTarget.name = "RealTarget";
		RealTarget.transform.parent = GameObject.Find("Art").transform;
        PourTarget = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("Art"), "PourTarget");
    }

    /// <summary>
    /// Hooks the dog into the scene events, then replaces the BoxCollider with a sphere of radius
    /// 0.2 centred at (0, 0.28, 0.09) and offsets the shadow projector to match.
    /// </summary>
    protected void WaitForInit()
    {
        P003Scene_.OnEventTouchBegin += OnEventTouchBegin;
        P003Scene_.OnEventTouchEnd += OnEventTouchEnd;
        P003Scene_.OnEventFeedFoodCompleted += OnEventFeedFoodCompleted;
        P003Scene_.OnEventFeedWaterCompleted += OnEventFeedWaterCompleted;

        P003Scene_.OnEventPourBegin += OnEventPourWater;
        P003Scene_.OnEventPourCompleted += OnEventPourCompleted;
        
        Object.Destroy(mAgent.GetComponent<BoxCollider>());

        mAgent.gameObject.AddComponent<SphereCollider>();
        mAgent.GetComponent<SphereCollider>().radius = 0.2f;
        mAgent.GetComponent<SphereCollider>().center = new Vector3(0, 0.28f, 0.09f);
        GameObject go = WJUtils.FindGameObjectByNameInAllChildren(mAgent.gameObject, "ShadowProjector(Clone)");
        go.transform.localPosition = new Vector3(0, 0, 0.11f);
        InitEffect();
    }

    /// <summary>
    /// Loop i = 1..5 loads "EatFood_01".."EatFood_05" under the "Mouth_x" bone; each effect is
    /// stopped at once so it plays only on demand.
    /// </summary>
    protected void InitEffect()
    {
        for (int i = 1; i <= 5; i++)
        {
            GameObject go = WJUtils.InstantiatePrefab("Particles/EatFood/EatFood_0" + i, WJUtils.FindGameObjectByNameInAllChildren(mAgent.gameObject, "Mouth_x"), true);
            mEatEffect.Add(go.transform.FindChild("EatFood").GetComponent<ParticleSystem>());
            mEatEffect[i - 1].Stop();
        }
        
    }

    /// <summary>
    /// Several flags can be true in the same frame, and each drives its own movement; food chasing
    /// also needs CurrFood to still exist.
    /// </summary>
    protected override void OnTick()
    {
        base.OnTick();
        if( bFindTarget && P003Scene_.CurrFood != null )
        {
            FindTarget();
        }

        if( bMoveToCenter )
        {
            DogMoveToCenter();
        }

        if( bMoveToPour && PourTarget != null )
        {
            DogMoveToDrinkPos();
        }
    }

    /// <summary>
    /// Starts the idle loop, then calls WaitForSitDown after 3 s and every 6 s after that.
    /// </summary>
    protected void StartPlayAnimation()
    {
        PlayAnimation( "Idle_01", WrapMode.Loop, 0.3f, 0.9f );
        InvokeRepeating( "WaitForSitDown", 3f, 6f );
    }

    /// <summary>
    /// Random.Range with integer bounds excludes the maximum, so index is 1 or 2: an even chance of
    /// sitting or barking. Each branch subscribes a completion handler that unsubscribes itself and
    /// returns to idle.
    /// </summary>
    protected void WaitForSitDown()
    {
        if( bTouchedDog == true )
        {
            return;
        }
        int index = Random.Range(1, 3);
        if( index == 1 )
        {
            PlayAnimation( "SitDown", WrapMode.Once, 0.3f, 0.6f );
            this.OnAnimationCompleted += OnAniSitDownCompleted;
        }
        else
        {
            PlayAnimation( "Bark_01", WrapMode.Once, 0.3f, 0.6f );
            Common.PlaySoundEffect("Common:006");
            this.OnAnimationCompleted += OnAniBarkCompleted;
        }
    }

    protected void OnAniSitDownCompleted()
    {
        PlayAnimation( "Idle_01", WrapMode.Loop, 0.3f, 0.9f );
        this.OnAnimationCompleted -= OnAniSitDownCompleted;
    }

    protected void OnAniBarkCompleted()
    {
        this.OnAnimationCompleted -= OnAniBarkCompleted;
        PlayAnimation( "Idle_01", WrapMode.Loop, 0.3f, 0.9f );
    }

    protected void OnEventTouchBegin()
    {
    }

    /// <summary>
    /// The wait animation plays only for food IDs up to 4, but random idle play is cancelled for
    /// any ID.
    /// </summary>
    protected void OnEventTouchEnd()
    {
        if (P003Scene_.mFoodID <= 4)
        {
            Common.PlaySoundEffect("Common:006");
            PlayAnimation("Play_Wait01", WrapMode.Once, 0.3f, 0.6f);
            this.OnAnimationCompleted += OnWait01AniCompleted;
        }
        CancelInvoke("WaitForSitDown");
    }

    /// <summary>
    /// Spawns the ground effect, keeps it following the food through Follow, and listens for the
    /// food's collisions to detect landing and hits.
    /// </summary>
    protected void OnEventFeedFoodCompleted()
    {
        mDropEffect = WJUtils.InstantiatePrefab("Particles/FoodGroup/FoodGroup", GameObject.Find("Art"), true);
        InvokeRepeating("Follow", 0, 0.0001f);
        P003Scene_.CurrFood.GetComponent<TriggerEvent>().OnEventCollisionEnter += new TriggerEvent.CollisionEvent( OnFoodCollisionEnter );
        CancelInvoke("WaitForSitDown");
    }

    /// <summary>
    /// Projects the food position onto y = 0 so the effect stays on the ground; it skips the update
    /// once either object has been destroyed.
    /// </summary>
    private void Follow()
    {
        if (mDropEffect && P003Scene_.CurrFood)
        {
            mDropEffect.transform.position = new Vector3(P003Scene_.CurrFood.transform.position.x, 0, P003Scene_.CurrFood.transform.position.z);
        }
    }

    protected void OnEventFeedWaterCompleted()
    {
        CancelInvoke("WaitForSitDown");
    }

    /// <summary>
    /// Leaves the one-shot wait animation for a looping one until another action replaces it.
    /// </summary>
    protected void OnWait01AniCompleted()
    {
        PlayAnimation("Play_Wait02", WrapMode.Loop, 0.3f, 0.9f);
        this.OnAnimationCompleted -= OnWait01AniCompleted;
    }

    /// <summary>
    /// Plays Eat, starts DogEatFood after 0.35 s, and swaps itself for OnAniEatCompleted.
    /// </summary>
    protected void OnAniSmellCompleted()
    {
        Debug.Log("Eat!!!");
        PlayAnimation("Eat", WrapMode.Once, 0.3f, 0.9f);
        Invoke("DogEatFood", 0.35f);
        this.OnAnimationCompleted -= OnAniSmellCompleted;
        this.OnAnimationCompleted += OnAniEatCompleted;
    }

    protected void OnWait03AniCompleted()
    {
        this.OnAnimationCompleted -= OnWait03AniCompleted;
    }

    /// <summary>
    /// The running sound is started only if it is not already playing, so repeated calls do not
    /// stack it.
    /// </summary>
    protected void OnAniStandUpRunCompleted()
    {
        PlayAnimation("Rush", WrapMode.Loop, 0.3f, 0.9f);
        if (Common.IsPlaySoundEffect("Common:011") == false)
		{
			Common.PlaySoundEffect( "Common:011" );
		}
        this.OnAnimationCompleted -= OnAniStandUpRunCompleted;
    }
    /// <summary>
    /// One link in the eat chain: Eat, then Bark_01, then Lick, then idle, then RunToCenter. The
    /// effect for mFoodID 1..5 plays at index ID − 1; other IDs play none.
    /// </summary>
    protected void OnAniEatCompleted()
    {
        this.OnAnimationCompleted -= OnAniEatCompleted;
        Common.StopSoundEffect("P003:005");
        Common.PlaySoundEffect("Common:024");

        PlayAnimation("Bark_01", WrapMode.Once, 0.3f, 0.6f);
        this.OnAnimationCompleted += OnAniEatBarkCompleted;
        switch (P003Scene_.mFoodID)
        {
            case 1:
                mEatEffect[0].Play();
                break;
            case 2:
                mEatEffect[1].Play();
                break;
            case 3:
                mEatEffect[2].Play();
                break;
            case 4:
                mEatEffect[3].Play();
                break;
            case 5:
                mEatEffect[4].Play();
                break;
        }
        if( OnEatOver != null )
        {
            OnEatOver();
        }
        if (mDropEffect != null)
        {
            Common.PlaySoundEffect("P003:004");
        }
    }

    /// <summary>
    /// Continues the eat chain with Lick; OnEatAniLickCompleted then sends the dog back to the
    /// centre.
    /// </summary>
    protected void OnAniEatBarkCompleted()
    {
        this.OnAnimationCompleted -= OnAniEatBarkCompleted;
        PlayAnimation("Lick", WrapMode.Once, 0.3f, 0.6f);
        this.OnAnimationCompleted += OnEatAniLickCompleted;
    }

    /// <summary>
    /// Follow is cancelled first so the effect stops tracking the food. It then shrinks to 0.01
    /// scale over 0.6 s and is destroyed in the tween's completion callback.
    /// </summary>
    protected void HideDropFoodEffect()
    {
        CancelInvoke("Follow");
        TweenParms tp = new TweenParms();
        tp.Prop("localScale", new Vector3(0.01f, 0.01f, 0.01f));
        tp.Ease(EaseType.EaseOutExpo);
        tp.OnComplete(delegate()
        {
            Object.Destroy(mDropEffect);
        });
        HOTween.To(mDropEffect.transform, 0.6f, tp);
    }
    

    /// <summary>
    /// Re-enables the agent and sets bMoveToCenter, so OnTick steers the dog back to the centre.
    /// </summary>
    protected void OnAniEatOverStandUpCompleted()
    {
        PlayAnimation("Rush", WrapMode.Loop, 0.3f, 0.9f);
        if (Common.IsPlaySoundEffect("Common:011") == false)
		{
			Common.PlaySoundEffect( "Common:011" );
		}
        mAgent.enabled = true;
        bMoveToCenter = true;
        this.OnAnimationCompleted -= OnAniEatOverStandUpCompleted;
    }

    /// <summary>
    /// Two independent checks on what the food touched. On its first ground contact, it adds a
    /// carving obstacle of radius 0.1 and raises drag to slow rolling, starts the chase, makes the
    /// dog's collider a trigger, and records mDistace. The first contact with a collider named
    /// "100…" plays Hit_01 and pushes the food with force (0, 10, 10).
    /// </summary>
    protected void OnFoodCollisionEnter(Collision col)
    {
        if (col.collider.name == "Ground" && bFindFood == false)
        {
            NavMeshObstacle nmo = P003Scene_.CurrFood.AddComponent<NavMeshObstacle>();
            nmo.radius = 0.1f;
            nmo.carving = true;

            P003Scene_.CurrFood.rigidbody.drag = 5;
            P003Scene_.CurrFood.rigidbody.angularDrag = 2;

            if (Common.IsPlaySoundEffect("P003:011") == false)
            {
                Common.PlaySoundEffect("P003:011");
            }
            WaitForFindFood();

			mAgent.collider.isTrigger = true;
			
            mDistace = Vector3.Distance(mAgent.transform.position, P003Scene_.CurrFood.transform.position);
            bFindFood = true;
        }

        if (col.collider.name.StartsWith("100") && bHited == false)
        {
            PlayAnimation("Hit_01", WrapMode.Once, 0.3f, 0.9f);
            this.OnAnimationCompleted += OnAniHitCompleted;
            P003Scene_.CurrFood.rigidbody.AddForce(0, 10, 10);
            bHited = true;
        }
    }

    protected void OnAniHitCompleted()
    {
        this.OnAnimationCompleted -= OnAniHitCompleted;
        
    }

    /// <summary>
    /// Heads for a point 0.6 units from the food on the dog's side. Example: dog at (2,0,0) and
    /// food at the origin give direction (1,0,0), so the destination is (0.6,0,0).
    /// </summary>
    protected void WaitForFindFood()
    {
        mAgent.enabled = true;
        bFindTarget = true;
        mAgent.speed = 1f;
        mAgent.SetDestination((mAgent.transform.position - P003Scene_.CurrFood.transform.position).normalized * 0.6f + P003Scene_.CurrFood.transform.position);
        PlayAnimation("Rush", WrapMode.Loop, 0.3f, 0.6f);
		if (Common.IsPlaySoundEffect("Common:011") == false)
		{
			Common.PlaySoundEffect( "Common:011" );
		}
    }

    /// <summary>
    /// Chooses between the two approaches; a hit or a close landing both lead to the rotate
    /// variant.
    /// </summary>
    protected void FindTarget()
    {
		if(!bFindTarget)
		{
			return;
		}
        if (bHited || mDistace < 0.6f)
        {
            DogRunRotateToEat();
        }
        else
        {
            DogRunToEat();
        }
    }

    /// <summary>
    /// Recomputes a point 0.3 units from the food toward the dog on every tick, so the dog tracks
    /// food that is still rolling. Example: dog (2,0,0) and food at the origin give (0.3,0,0). On
    /// arrival it freezes the food, disables the agent, starts eating and clears bFindTarget.
    /// </summary>
    protected void DogRunToEat()
    {
        RealTarget.transform.position = (mAgent.transform.position - P003Scene_.CurrFood.transform.position).normalized * 0.3f + P003Scene_.CurrFood.transform.position;
        mAgent.SetDestination(RealTarget.transform.position);
        if (mAgent.remainingDistance == 0)
        {
            //如果食物没有静止就强制静止
            if (P003Scene_.CurrFood.rigidbody.isKinematic == false)
            {
                P003Scene_.CurrFood.rigidbody.isKinematic = true;
            }

            mAgent.Stop();
            mAgent.enabled = false;
            Common.PlaySoundEffect("P003:005");

            PlayAnimation("Eat", WrapMode.Once, 0.3f, 0.6f);
            Invoke("DogEatFood", 0.8f);
            HideDropFoodEffect();
            this.OnAnimationCompleted += OnAniEatCompleted;
            Common.StopSoundEffect("Common:011");
            if (P003Scene_.CurrFood)
            {
                Object.Destroy(P003Scene_.CurrFood.GetComponent<MeshCollider>());
            }
            bFindTarget = false;
        }
    }

    //被碰撞到
    protected void DogRunRotateToEat()
    {
        // The target is always 0.35 units along world +z from the food, whichever side the dog
        // came from. Example: food at (1,0,1) gives (1,0,1.35). On arrival the dog turns to yaw
        // 180 to face the food, and the eat sequence starts only after the turn completes.
        RealTarget.transform.position = P003Scene_.CurrFood.transform.position + new Vector3(0, 0, 0.35f);
        mAgent.SetDestination(RealTarget.transform.position);
        if (mAgent.remainingDistance == 0)
        {
            if (P003Scene_.CurrFood.rigidbody.isKinematic == false)
            {
                P003Scene_.CurrFood.rigidbody.isKinematic = true;
            }
            mAgent.Stop();
            mAgent.enabled = false;
            RotateDog(180, delegate()
            {
                Common.PlaySoundEffect("P003:005");
                PlayAnimation("Eat", WrapMode.Once, 0.3f, 0.6f);
                Invoke("DogEatFood", 0.8f);
                HideDropFoodEffect();
                if (P003Scene_.CurrFood)
                {
                    Object.Destroy(P003Scene_.CurrFood.GetComponent<MeshCollider>());
                }
                this.OnAnimationCompleted += OnAniEatCompleted;
                
            });
            Common.StopSoundEffect("Common:011");
            bFindTarget = false;
        }
    }

    /// <summary>
    /// bMoveToCenter is cleared at once, so the 0.5 s turn starts only once. The callback stops the
    /// agent, reports arrival and restarts the random idle play.
    /// </summary>
    protected void DogMoveToCenter()
    {
        mAgent.SetDestination(P003Scene_.mCenterPos);

        if (Vector3.Distance(mAgent.transform.position, P003Scene_.mCenterPos) < 0.1f)
        {
            RotateDog(180, delegate()
            {
                mAgent.Stop();
                if (OnMoveToCenterOver != null)
                {
                    OnMoveToCenterOver();
                }
                InvokeRepeating("WaitForSitDown", 3f, 6f);
            });
            Common.StopSoundEffect("Common:011");
            bMoveToCenter = false;
        }
    }

    //参数angle都是以dog设置为0
    protected void RotateDog(float angle, TweenDelegate.TweenCallback call)
    {
        // Tweens to the absolute Euler rotation (0, angle, 0) over 0.5 s at linear speed, not by a
        // relative amount, and calls call when the tween ends.
        TweenParms tp = new TweenParms();
        tp.Prop("rotation", new Vector3(0, angle, 0));
        tp.Ease(EaseType.Linear);
        tp.OnComplete(call);
        HOTween.To( transform, 0.5f, tp);
    }

    //吃食物（隐藏食物）
    protected void DogEatFood()
    {
        // Notifies listeners, plays the mouth effect, then shrinks the food to 0.01 scale over 0.6
        // s before destroying it.
        if (OnBeginToEat != null)
        {
            OnBeginToEat();
        }
        // Food IDs outside 1..5 play no effect.
        switch (P003Scene_.mFoodID)
        {
            case 1:
                mEatEffect[0].Play();
                break;
            case 2:
                mEatEffect[1].Play();
                break;
            case 3:
                mEatEffect[2].Play();
                break;
            case 4:
                mEatEffect[3].Play();
                break;
            case 5:
                mEatEffect[4].Play();
                break;
        }
        TweenParms tp = new TweenParms();
        tp.Prop("localScale", new Vector3(0.01f, 0.01f, 0.01f));
        tp.Ease(EaseType.EaseOutExpo);
        tp.OnComplete(delegate()
        {
            Object.Destroy(P003Scene_.CurrFood);
            P003Scene_.CurrFood.GetComponent<TriggerEvent>().OnEventCollisionEnter -= OnFoodCollisionEnter;
        });
        HOTween.To(P003Scene_.CurrFood.transform, 0.6f, tp);
    }

    /// <summary>
    /// Ends the eat chain with a single idle pass, then starts RunToCenter after 0.5 s.
    /// </summary>
    protected void OnEatAniLickCompleted()
    {
        this.OnAnimationCompleted -= OnEatAniLickCompleted;
        PlayAnimation("Idle_01", WrapMode.Once, 0.3f, 0.9f);
        this.OnAnimationCompleted -= OnAniEatOverStandUpCompleted;
        Invoke("RunToCenter", 0.5f);
    }

    /// <summary>
    /// Resets the per-food flags so the next food can trigger landing and hit handling again, and
    /// restores the solid collider. The next tick's DogMoveToCenter replaces the destination with
    /// the centre.
    /// </summary>
    protected void RunToCenter()
    {
        PlayAnimation("Rush", WrapMode.Loop, 0.3f, 0.9f);
        if (Common.IsPlaySoundEffect("Common:011") == false)
		{
			Common.PlaySoundEffect( "Common:011" );
		}
        mAgent.enabled = true;
        bMoveToCenter = true;
        bFindFood = false;
        bHited = false;
		
        mAgent.collider.isTrigger = false;
		mAgent.SetDestination( RealTarget.transform.position );
    }

    /// <summary>
    /// Walks and turns to yaw 135 toward the pour, then plays the wait animation once the turn
    /// finishes.
    /// </summary>
    protected void OnEventPourWater()
    {
        PlayAnimation("Walk", WrapMode.Once, 0.3f, 0.9f);
        RotateDog(135, delegate()
        {
            PlayAnimation("Play_Wait01", WrapMode.Once, 0.3f, 0.6f);
            Common.PlaySoundEffect("Common:006");
            this.OnAnimationCompleted += OnAniWaitPourWaterCompleted;

        });
    }

    /// <summary>
    /// Speed must be restored because InitNavAgent left it at 0; bMoveToPour makes OnTick call
    /// DogMoveToDrinkPos.
    /// </summary>
    protected void OnEventPourCompleted()
    {
        mAgent.speed = 1f;
        mAgent.enabled = true;
        bMoveToPour = true;
    }

    protected void OnAniWaitPourWaterCompleted()
    {
        PlayAnimation("Play_Wait02", WrapMode.Loop, 0.3f, 0.6f);
        this.OnAnimationCompleted -= OnAniWaitPourWaterCompleted;
    }

    /// <summary>
    /// The destination and Rush animation are reissued every tick. Arrival needs to be within 0.01
    /// units, a tighter threshold than the 0.1 used at the centre. The Eat animation also serves
    /// for drinking.
    /// </summary>
    protected void DogMoveToDrinkPos()
    {
        mAgent.SetDestination(PourTarget.transform.position);
        PlayAnimation("Rush", WrapMode.Loop, 0.3f, 0.9f);
        if (Common.IsPlaySoundEffect("Common:011") == false)
        {
            Common.PlaySoundEffect("Common:011");
        }
        if (Vector3.Distance(mAgent.transform.position, PourTarget.transform.position) < 0.01f && bMoveToPour)
        {
            mAgent.Stop();
            PlayAnimation("Eat", WrapMode.Once, 0.3f, 0.6f);
            Invoke("WaitForBeginToDrink", 0.5f);
            this.OnAnimationCompleted += OnAniDrinkCompleted;
            Common.StopSoundEffect("Common:011");
            bMoveToPour = false;
        }
    }

    /// <summary>
    /// Food ID 5 reuses the fifth mouth effect and the eating sound; every other ID plays the
    /// drinking sound.
    /// </summary>
    protected void WaitForBeginToDrink()
    {
        if (OnBeginToDrink != null)
        {
            OnBeginToDrink();
        }
        if (P003Scene_.mFoodID == 5)
        {
            mEatEffect[4].Play();
            Common.PlaySoundEffect("P003:005");
        }
        else
        {
            Common.PlaySoundEffect("P003:010");
        }
    }

    /// <summary>
    /// Stops whichever sound WaitForBeginToDrink started, using the same ID test so the pair stays
    /// matched.
    /// </summary>
    protected void OnAniDrinkCompleted()
    {
        this.OnAnimationCompleted -= OnAniDrinkCompleted;
        if (OnDrinkOver != null)
        {
            OnDrinkOver();
        }
        Common.PlaySoundEffect("Common:024");
        if (P003Scene_.mFoodID == 5)
        {
            Common.StopSoundEffect("P003:005");
        }
        else
        {
            Common.StopSoundEffect("P003:010");
        }
        PlayAnimation("Bark_01", WrapMode.Once, 0.3f, 0.6f);
        this.OnAnimationCompleted += OnAniDrinkBarkCompleted;
    }

    protected void OnAniDrinkBarkCompleted()
    {
        this.OnAnimationCompleted -= OnAniDrinkBarkCompleted;
        PlayAnimation("Lick", WrapMode.Once, 0.3f, 0.6f);
        this.OnAnimationCompleted += OnDrinkAniLickCompleted;
    }

    /// <summary>
    /// Sends the camera back to its start position now, then runs to the centre 0.5 s later.
    /// </summary>
    protected void OnDrinkAniLickCompleted()
    {
        this.OnAnimationCompleted -= OnDrinkAniLickCompleted;
        PlayAnimation("Idle_01", WrapMode.Loop, 0.3f, 0.9f);
        Invoke("DrinkRunToCenter", 0.5f);

        P003Scene_.MoveCameraToStartPos();
    }

    /// <summary>
    /// The agent keeps speed 1 from OnEventPourCompleted; setting bMoveToCenter hands steering to
    /// OnTick.
    /// </summary>
    protected void DrinkRunToCenter()
    {
        PlayAnimation("Rush", WrapMode.Loop, 0.3f, 0.9f);
        if (Common.IsPlaySoundEffect("Common:011") == false)
		{
			Common.PlaySoundEffect( "Common:011" );
		}
        bMoveToCenter = true;
        mAgent.enabled = true;
    }

    /// <summary>
    /// Stops the repeating sit-or-bark idle; DogMoveToCenter restarts it when the dog reaches the
    /// centre.
    /// </summary>
    public void CancelRandomPlay()
    {
        CancelInvoke("WaitForSitDown");
    }
}
