/*
 * Loops Idle_02. When its completion callback reports loop count 2, it switches to a random
 * Special_01, Special_02 or Special_03, since Range's upper bound of 4 is exclusive. The end of
 * any other animation returns to Idle_02.
 */
using System;
using UnityEngine;

public class PrincessIdle : Entity
{
    private void Start()
    {
        PlayAnimation("Idle_02", WrapMode.Loop, 0.3f, 0.9f);
        OnAnimationCompletedWithName += new AnimationCompletedWithName(OnAniCompleted);
    }

    private void OnAniCompleted(string name, Entity sender, int loopTimes)
    {
        if ("Idle_02" == name)
        {
            if (loopTimes == 2)
            {
                PlayAnimation("Special_0" + UnityEngine.Random.Range(1, 4), WrapMode.Loop, 0.3f, 0.9f);
            }
        }
        else
        {
            PlayAnimation("Idle_02", WrapMode.Loop, 0.3f, 0.9f);
        }
    }
}
