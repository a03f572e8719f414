/*
 * Shows an end-of-run reward bar with three star icons. Generate places the prefab 200 units
 * below, where Hide also returns it. Show spreads two star icons along the bar by count and slides
 * the panel up. AddProgress sets a target fill and step size, then starts repeated AddValue calls.
 * Each call raises the sprite's fillAmount by 0.001, lights stars when thresholds are passed,
 * raises OnProgressEveryEnd once per step, and raises OnProgressEnd when the target is passed.
 */
using UnityEngine;

public class RunReward : MonoBehaviour
{
    public delegate void OnProgress();
    public event OnProgress OnProgressEnd;
    public event OnProgress OnProgressEveryEnd;

    protected UISprite mFont;

    protected UISprite mRewardIcon00;
    protected UISprite mRewardIcon01;
    protected UISprite mRewardIcon02;
    protected UISprite mRewardIcon03;

    protected ParticleSystem mIconEffect01;
    protected ParticleSystem mIconEffect02;
    protected ParticleSystem mIconEffect03;

    /// <summary>
    /// Each flag makes its star light once.
    /// </summary>
    protected bool bShowedIcon01 = false;
    protected bool bShowedIcon02 = false;
    protected bool bShowedIcon03 = false;

    public GameObject FireWorks;

    protected int mTotalCount;
    /// <summary>
    /// The next fill level at which a step fires; AddValue advances it by mEveryTime.
    /// </summary>
    protected double mTotalTime = 0;
    protected int mCurrCount;
    protected bool bIsAddig;

    /// <summary>
    /// Target fill fraction; AddProgress sets it together with mEveryTime, the fill width of one
    /// counted item.
    /// </summary>
    public double mFactorValue = 0.2f;
    public double mEveryTime = 0.05f;

    /// <summary>
    /// Star thresholds in item counts; they position icons in Show and set light-up points in
    /// AddValue.
    /// </summary>
    [Range(1, 9)] public int firstStar = 10;
    [Range(10, 15)] public int secondStar = 25;
    [Range(11, 19)] public int thirdStar = 45;

    public static RunReward Generate()
    {
        GameObject overReward = WJUtils.InstantiatePrefab("UI/Game/Prefabs/005RunReward", GameObject.Find("Screen_Bottom"), true);
        // Starts at the same y as Hide's end position, so Show slides up from there.
        overReward.transform.localPosition = new Vector3(0, -200, 0);

        return overReward.AddComponent<RunReward>();
    }

    void Start()
    {
        // Show and AddValue use the sprites found here, so they work only after Start has run.
        Initilize();
    }

    protected void Initilize()
    {
        mFont = WJUtils.FindGameObjectByNameInAllChildren(gameObject, "Font").GetComponent<UISprite>();
        mRewardIcon00 = WJUtils.FindGameObjectByNameInAllChildren(gameObject, "Back01").GetComponent<UISprite>();
        mRewardIcon01 = WJUtils.FindGameObjectByNameInAllChildren(gameObject, "Icon01").GetComponent<UISprite>();
        mRewardIcon02 = WJUtils.FindGameObjectByNameInAllChildren(gameObject, "Icon02").GetComponent<UISprite>();
        mRewardIcon03 = WJUtils.FindGameObjectByNameInAllChildren(gameObject, "Icon03").GetComponent<UISprite>();
    }
    public void Show(Holoville.HOTween.Core.TweenDelegate.TweenCallback call, int totalCount)
    {
        float _x = 0;

        // Example: icon00 at x -200, icon03 at 200 and totalCount 50 give a step of 8, placing
        // icon01 at -200 + 8 * 10 = -120 and icon02 at -200 + 8 * 25 = 0.
        _x = (mRewardIcon03.transform.localPosition.x - mRewardIcon00.transform.localPosition.x) / totalCount;

        mRewardIcon01.transform.localPosition = new Vector3(mRewardIcon00.transform.localPosition.x + _x * firstStar, mRewardIcon01.transform.localPosition.y, mRewardIcon01.transform.localPosition.z);
        mRewardIcon02.transform.localPosition = new Vector3(mRewardIcon00.transform.localPosition.x + _x * secondStar, mRewardIcon02.transform.localPosition.y, mRewardIcon02.transform.localPosition.z);

        Holoville.HOTween.TweenParms parms = new Holoville.HOTween.TweenParms();
        parms.Prop("localPosition", new Vector3(0, 70.5f, 0));
		parms.Ease(Holoville.HOTween.EaseType.EaseOutBack);
        parms.OnComplete(call);
        Holoville.HOTween.HOTween.To(gameObject.transform, 0.8f, parms);
    }
    public void Hide(Holoville.HOTween.Core.TweenDelegate.TweenCallback call)
    {
        Holoville.HOTween.TweenParms parms = new Holoville.HOTween.TweenParms();
        parms.Delay(0.5f);
        parms.Prop("localPosition", new Vector3(0, -200, 0));
		parms.Ease(Holoville.HOTween.EaseType.EaseOutBack);
        parms.OnComplete(call);
        Holoville.HOTween.HOTween.To(gameObject.transform, 0.8f, parms);
    }
    public void ShowIcon(UISprite icon)
    {
        icon.gameObject.SetActive(true);
        icon.transform.localScale = Vector3.one * 0.1f;
        Holoville.HOTween.TweenParms parms = new Holoville.HOTween.TweenParms();
        parms.Prop("localScale", Vector3.one);
		parms.Ease(Holoville.HOTween.EaseType.EaseOutBack);
        Holoville.HOTween.HOTween.To(icon.transform, 0.5f, parms);
    }

    public void AddProgress(float totalCount, float currCount)
    {
        InvokeRepeating("AddValue", 0, 0.001f);

        // Example: totalCount 50 and currCount 20 give a target of 0.4 and a step of 0.02;
        // currCount 60, above thirdStar 45, fills to 1 with a step of 1/60.
        mFactorValue = currCount / totalCount;
        mTotalCount = Mathf.CeilToInt(totalCount);
        mEveryTime = 1f / mTotalCount;

        mCurrCount = Mathf.CeilToInt(currCount);

        if (mCurrCount > thirdStar)
        {
            mFactorValue = 1;
            mEveryTime = 1 / currCount;
        }
    }
    protected void AddValue()
    {
        // The end test is strict, so the bar overshoots the target by one 0.001 increment before
        // stopping and raising OnProgressEnd; a full bar cannot pass 1, so it ends there.
        if (mFont.fillAmount > mFactorValue || mFont.fillAmount >= 1)
        {
            CancelInvoke("AddValue");
            if (OnProgressEnd != null)
            {
                OnProgressEnd();
            }
            return;
        }

        // A step fires whenever the fill reaches the next multiple of mEveryTime.
        if (mFont.fillAmount >= mTotalTime)
        {

            // 执行奖励动画
            if (mCurrCount > thirdStar)
            {
                AddStarProgress();
            }
            else
            {
                // Example with a step of 0.02: stars light at (10-3)*0.02 = 0.14, (25-3)*0.02 =
                // 0.44 and (45-1)*0.02 = 0.88, ahead of their positions on the bar.
                if (mFont.fillAmount >= (firstStar - 3) * mEveryTime && !bShowedIcon01)
                {
                    mRewardIcon01.spriteName = "run_rewardIcon02";

                    ParticleSystem effect1 = mRewardIcon01.transform.FindChild("StarBrake").GetComponent<ParticleSystem>();
                    effect1.Play();

                    Common.PlaySoundEffect("P005:016");
                    bShowedIcon01 = true;
                }

                if (mFont.fillAmount >= (secondStar - 3) * mEveryTime && !bShowedIcon02)
                {
                    mRewardIcon02.spriteName = "run_rewardIcon03";

                    ParticleSystem effect2 = mRewardIcon02.transform.FindChild("StarBrake").GetComponent<ParticleSystem>();
                    effect2.Play();

                    Common.PlaySoundEffect("P005:016");
                
                    bShowedIcon02 = true;
                }

                if (mFont.fillAmount >= (thirdStar - 1) * mEveryTime && !bShowedIcon03)
                {
                    mRewardIcon03.spriteName = "run_rewardIcon04";

                    ParticleSystem effect3 = mRewardIcon03.transform.FindChild("StarBrake").GetComponent<ParticleSystem>();
                    effect3.Play();

                    Common.PlaySoundEffect("P005:016");
                       
                    bShowedIcon03 = true;
                }
            }
            // 执行每个进度完成的回调
            if (OnProgressEveryEnd != null)
                OnProgressEveryEnd();
            mTotalTime += mEveryTime;
        }

        mFont.fillAmount += 0.001f;
    }
    /// <summary>
    /// Star logic for counts above thirdStar; when OnProgressEnd fires here the ticks stop, so
    /// AddValue does not raise it again at the full bar.
    /// </summary>
    protected void AddStarProgress()
    {
        if (mFont.fillAmount >= (firstStar - 3) * mEveryTime && !bShowedIcon01)
        {
            mRewardIcon01.spriteName = "run_rewardIcon02";

            ParticleSystem effect1 = mRewardIcon01.transform.FindChild("StarBrake").GetComponent<ParticleSystem>();
            effect1.Play();

            Common.PlaySoundEffect("P005:016");
            bShowedIcon01 = true;
        }

        // The second star uses a 4-step lead here; with a step of 1/60 the stars light at 7/60,
        // 21/60 and 59/60.
        if (mFont.fillAmount >= (secondStar - 4) * mEveryTime && !bShowedIcon02)
        {
            mRewardIcon02.spriteName = "run_rewardIcon03";

            ParticleSystem effect2 = mRewardIcon02.transform.FindChild("StarBrake").GetComponent<ParticleSystem>();
            effect2.Play();

            Common.PlaySoundEffect("P005:016");
            bShowedIcon02 = true;
        }

        if (mFont.fillAmount >= (1 - mEveryTime) && !bShowedIcon03)
        {
            CancelInvoke("AddValue");
            if (OnProgressEnd != null)
            {
                OnProgressEnd();
            }
            mRewardIcon03.spriteName = "run_rewardIcon04";

            ParticleSystem effect3 = mRewardIcon03.transform.FindChild("StarBrake").GetComponent<ParticleSystem>();
            effect3.Play();

            Common.PlaySoundEffect("P005:016");
            bShowedIcon03 = true;
        }
    }
}
