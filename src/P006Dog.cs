/*
 * Controls the dog that returns the ball. HitBall plans how the dog reaches the x of the ball's
 * TargetPos within the given time. A near ball is met by leaning with a rotation; a far ball by
 * running, then waiting, then crouching. Both paths end in HitBallBack, which counts the hit, asks
 * OnHitBall whether it ends play, and calls ball.DogHitBall with a random return target and a
 * callback that calls Restart. RunToDestion is a separate delayed run to a world position.
 */
using UnityEngine;
using Holoville.HOTween;

public class P006Dog : Dog
{

    /// <summary>
    /// Receives the running hit count; a true return makes the current hit the last one.
    /// </summary>
    public event ED_Bool_I OnHitBall;

    /// <summary>
    /// Counts up for the life of this dog; only HitBallBack changes it.
    /// </summary>
    protected int mHitBallTimes;
    
    public static P006Dog Replace(int key, GameObject replaceTarget, bool autoDesrotyTarget = true)
    {
        return Dog.Replace<P006Dog>(key, replaceTarget, autoDesrotyTarget);
    }
    //初始化狗
    public void Init()
    {
        CurShadowType = ShadowType.None;

        PlayAnimation("Play_Wait02", WrapMode.Loop, 0.15f, 0.9f);

        // Each call adds the handler again, so calling Init twice would run OnDogAniCompleted
        // twice per animation.
        OnAnimationCompletedWithName += OnDogAniCompleted;
    }
    //击球动画结束后播放等待动画
    protected void OnDogAniCompleted(string name, Entity sender, int loopTimes)
    {
        if (name == "Hit_Ball")
        {
            PlayAnimation("Play_Wait02", WrapMode.Loop, 0.3f, 0.9f);
        }
    }
    //狗将球击打回去
    protected void HitBallBack(P006Ball ball)
    {
        // Stays false when nobody subscribes to OnHitBall, so rallies then continue without end.
        bool isEnd = false;

        //击回球的次数
        mHitBallTimes++;

        if(OnHitBall != null)
        {
            isEnd = OnHitBall(mHitBallTimes);
        }
		//计算球被击回的目标位置
        Vector3 targetPos = new Vector3(Random.Range(-0.6f, 0.6f), 0.5f, -4.3f);
        
        // The callback runs only when the ball is relaunched; on the last hit DogHitBall destroys
        // the ball instead.
        ball.DogHitBall(delegate(GameObject _go) { ball.Restart(); }, targetPos, isEnd);
    }
    //狗击球时进行的朝向旋转和下蹲的动作
    public void HitBall(float duration, P006Ball ball)
    {
        float rotation;
        //获取朝向
        bool isRight = false;
        // Only x is taken from the ball's target; the dog keeps its own y and z.
        Vector3 hitBallPos = transform.position; //击球的位置
        hitBallPos.x = ball.TargetPos.x;    //球将要到达的位置的X坐标
        float x = hitBallPos.x - transform.position.x;   //击球位置相对狗的X偏移
        isRight = (hitBallPos.x > transform.position.x);  //判断球是否在狗的右侧
        

        const float useAngleDis = 0.8f; //在狗的左边或右边小于useAngleDis时，狗也要角度旋转，大于这个值则直接跑过去
        const float angle = 45f;    //狗击球时角度的偏差值
        const float speed = 2f;     //狗跑的速度

        if (Mathf.Abs(x) <= useAngleDis)    //击球的位置距离狗小于useAngleDis
        {
            // Example: x = 0.4 gives 0.4 / 0.8 * 45 = 22.5 degrees of lean; x = -0.8 gives -45.
            rotation = (x / useAngleDis * angle);//求出旋转的角度
            // A zero-length tween to the current rotation acts as a timer that fires after
            // duration - 0.4 s, so the 0.4 s crouch and lean ends as the ball arrives.
            TweenParms parms = new TweenParms();
            parms.Prop("localRotation", 
                       transform.localRotation);
            parms.Delay(duration - 0.4f);
            parms.OnComplete(delegate()
            {
                //播放蹲下击球动作
                PlayAnimation("Hit_Ball", WrapMode.Loop, 0.15f, 0.8f);

                parms = new TweenParms();
                parms.Prop("localRotation", new Vector3(0f, 180f, rotation));
                parms.Ease(EaseType.Linear);

                parms.OnComplete(delegate()
                {
                    parms = new TweenParms();
                    parms.Prop("localRotation", new Vector3(0f, 180f, 0f));
                    // The return tween also slides the dog to the ball's x while it straightens.
                    parms.Prop("position", hitBallPos);
                    parms.Ease(EaseType.Linear);

                    //旋转回去
                    HOTween.To(transform, 0.2f, parms);
                    //狗击打球回去
                    HitBallBack(ball);

                });

                //旋转过去
                HOTween.To(transform, 0.4f, parms);
            });

            HOTween.To(transform, 0.0f, parms);
        }
        else    //击球的位置距离狗大于useAngleDis
        {
            float distance = 2f;    //标准的跑的路线理想值
            float waitTime = 0f;   //击球需要等待的时间
            // Example: x = 1.2 and duration 1.4 give duration 1.0 and a run time of 0.6, so
            // waitTime becomes 0.4 and duration 0.6; the run, wait and crouch total 0.6 + 0.4 +
            // 0.4 = 1.4. With x = 3 the run needs 1.5 s, more than 1.0, so there is no wait and
            // the run is squeezed into 1.0 s.
            duration -= 0.4f;   //每次击球都在0.4f的时间里完成

            waitTime = Mathf.Abs(x) / speed;
            if (waitTime > duration)    //跑动需要的时间大于击球前的时间
            {
                waitTime = 0f;  //不需要等待的时间了
            }
            else                    //跑动需要的时间不大于击球前的时间
            {
                waitTime = duration - waitTime; //需要等待的时间为击球时间减去理想的路线
                duration -= waitTime;   //击球的时间就变为最初的减去等待的时间
            }

            PlayAnimation("Rush", WrapMode.Loop, 0.15f, 0.8f);
            // Animation speed follows the run pace, forward either way; duration of zero gives
            // infinity.
            AnimationSpeed = Mathf.Abs(x) / duration / distance;   //播放的速度按标准的速度和跑动理想的速度的比例进行
            TweenParms parms = new TweenParms();
            parms.Prop("position", hitBallPos);
            parms.Ease(EaseType.Linear);

            parms.OnComplete(delegate()
            {

                // Stops the side-facing turn started below if it is still running.
                HOTween.Kill(transform);
                HOTween.To(transform, 0.3f, "localRotation", new Vector3(0f, 180f, 0f));
                
                AnimationSpeed = 1f;
                PlayAnimation("Play_Wait02", WrapMode.Loop, 0.3f, 0.9f);


                // Zero-length tweens with delays serve as timers: first wait waitTime, then crouch
                // for 0.4 s, then hit.
                parms = new TweenParms();
                parms.Prop("position", hitBallPos);
                parms.Delay(waitTime);

                parms.OnComplete(delegate()
                {
                    PlayAnimation("Hit_Ball", WrapMode.Loop, 0.15f, 0.8f);
                    parms = new TweenParms();
                    parms.Prop("position", hitBallPos);
                    parms.Delay(0.4f);

                    parms.OnComplete(delegate()
                    {
                        HitBallBack(ball);
                    }); 
                    
                    HOTween.To(transform, 0f, parms);
                });

                HOTween.To(transform, 0f, parms);
            });

            HOTween.To(transform, duration, parms);
            // Runs alongside the move tween, turning the dog sideways (plus or minus 90 degrees)
            // toward the ball.
            HOTween.To(transform, 0.3f, "localRotation", new Vector3(0f, isRight ? 90 : -90, 0f));
        }
    }
    //向指定方位跑
    protected Vector3 mDestPos = Vector3.zero;
    protected ED_Void mCallbakc;
    //跑动的位置
    public void RunToDestion(float delay, Vector3 posInWorld, ED_Void callback)
    {
        // The target and callback are kept in fields for the invoked method, so a second call
        // before the delay ends overwrites them.
        mDestPos = posInWorld;
        mCallbakc = callback;
        Invoke("OnRunToDestion", delay);
    }

    protected void OnRunToDestion()
    {
        PlayAnimation("Rush", WrapMode.Loop, 0.15f, 0.9f);

        TweenParms parms = new TweenParms();
        parms.Prop("position", mDestPos);
        parms.Ease(EaseType.Linear);
        parms.OnComplete(delegate()
        {
            if (mCallbakc != null)
                mCallbakc();

            HOTween.To(transform, 0.3f, "localRotation", new Vector3(0f, 180f, 0f), false, EaseType.Linear, 0.0f);


            DelayPlayAnimation(0.15f, "Idle_01", WrapMode.Loop);
        });

        // Duration is distance / 1.9, a fixed pace of 1.9 units per second; a point 3.8 away takes
        // 2 s.
        HOTween.To(transform, (transform.position - mDestPos).magnitude / 1.9f, parms);

        // LookRotation uses the full direction, so a target above or below the dog tilts it as
        // well.
        HOTween.To(transform, 0.3f, "rotation", Quaternion.LookRotation((mDestPos - transform.position).normalized, Vector3.up), false, EaseType.Linear, 0.0f);
    }
}
