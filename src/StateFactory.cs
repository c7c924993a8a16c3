/*
 * Owns one instance of each character state and hands them out through read-only properties.
 * Switching states reuses these same objects, so their fields persist from one use to the next.
 * SetJumpOff and SetJumpOn write jump parameters into the shared instances before a jump.
 * InitAnimationFlag clears setAnimate on the states in StateCollection.
 */
using System.Collections.Generic;

public class StateFactory
{
    //各Stateのクラス
    readonly StartState start = new StartState();
    readonly UpDownState updown = new UpDownState();
    readonly WalkState walk = new WalkState();
    readonly JumpOnState jumpOn = new JumpOnState();
    readonly JumpOffState jumpOff = new JumpOffState();
    readonly BeamHitState beamHit = new BeamHitState();
    readonly LyingState lying = new LyingState();
    readonly NoLyingState notLying = new NoLyingState();
    readonly HideState hide = new HideState();
    readonly FoundState found = new FoundState();
    readonly DiedState died = new DiedState();
    /// <summary>
    /// Holds only UpDown, Walk, JumpOn, JumpOff and Died, so the other states' setAnimate values
    /// are left untouched.
    /// </summary>
    List<State> StateCollection;

    public StateFactory()
    {
        StateCollection = new List<State>
        {
            Updown,
            Walk,
            JumpOn,
            JumpOff,
            Died
        };
    }

    public State Start
    {
        get
        {
            return start;
        }
    }
    public State Updown
    {
        get
        {
            return updown;
        }
    }
    public State Walk
    {
        get
        {
            return walk;
        }
    }
    public State JumpOn
    {
        get
        {
            return jumpOn;
        }
    }
    public State JumpOff
    {
        get
        {
            return jumpOff;
        }
    }

    /// <summary>
    /// Both values are read during JumpOffState's setup, so they must be set before the first Move
    /// of a jump; (2.0, 1) gives an end x of 3.2.
    /// </summary>
    public void SetJumpOff(float stagePosition, int mostTrigger)
    {
        jumpOff.stageXPosition = stagePosition;
        jumpOff.mostTrigger = mostTrigger;
    }

    /// <summary>
    /// targetY takes effect at the next jump's setup, while dy changes the step size even during a
    /// jump in progress.
    /// </summary>
    public void SetJumpOn(float dy, float targetY)
    {
        jumpOn.dy = dy;
        jumpOn.targetY = targetY;
    }
    public State BeamHit
    {
        get
        {
            return beamHit;
        }
    }
    public State Lying
    {
        get
        {
            return lying;
        }
    }
    public State NotLying
    {
        get
        {
            return notLying;
        }
    }
    public State Hide
    {
        get
        {
            return hide;
        }
    }
    public State Found
    {
        get
        {
            return found;
        }
    }
    public State Died
    {
        get
        {
            return died;
        }
    }


    /// <summary>
    /// Clears setAnimate on each listed state.
    /// </summary>
    public void InitAnimationFlag(State presentState)
    {
        foreach (var state in StateCollection)
        {
            state.setAnimate = false;
        }
    }
}
