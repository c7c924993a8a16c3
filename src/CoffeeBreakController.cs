/*
 * Runs a short scripted intermission chosen by the current stage file name, then flags results as
 * available and unloads its own scene. Start picks one sequence coroutine. Each sequence plays the
 * attached audio clip, spawns character prefabs from Resources and checks the FirstTrigger and
 * SecondTrigger child objects every frame for flags set by their components. When the first
 * condition holds, it freezes time, teleports, mirrors and re-speeds the characters, switches
 * which trigger object is active, then resumes. It ends once a second condition holds and the real
 * time since the clip started is greater than the clip's length.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

/// <summary>
/// Every sequence method runs the same steps in order: audio and start time, spawning, trigger
/// setup, a first polling loop that restages the scene once, and a second polling loop that decides
/// when it may exit.
/// </summary>
public class CoffeeBreakController : MonoBehaviour {

    /// <summary>
    /// Scene name passed to SceneManager.UnloadScene at the end of every sequence, so it has to
    /// match the name of the scene this controller is in.
    /// </summary>
    public const string CoffeeBreakScene = "CoffeeBreak";

    private const float finishWaitTime = 1.5f;

    /// <summary>
    /// Runs as a coroutine so that it can wait for the chosen sequence. If the stage name matches
    /// none of the six branches, nothing is spawned, resultAvail is not set and the scene is not
    /// unloaded.
    /// </summary>
    private IEnumerator Start()
    {
        // Resets the time scale first, so the sequence starts at normal speed even if time was
        // paused before this scene began.
        Time.timeScale = 1f;

        // The comparisons are exact string matches, and only these six names start a sequence.
        if (StageGenerate.FileName == "Stage005")
        {
            yield return StartCoroutine(ConteOne());
        }
        else if(StageGenerate.FileName == "Stage015")
        {
            yield return StartCoroutine(ConteTwo());
        }
        else if (StageGenerate.FileName == "Stage025")
        {
            yield return StartCoroutine(ConteThree());
        }
        else if(StageGenerate.FileName == "Stage035")
        {
            yield return StartCoroutine(ConteFour());
        }
        else if (StageGenerate.FileName == "Stage045")
        {
            yield return StartCoroutine(ConteFive());
        }
		else if (StageGenerate.FileName == "Stage055")
		{
			yield return StartCoroutine(ConteSix());
		}
        yield break;
    }

    /// <summary>
    /// Four-actor sequence. The actors start on the right. Once all three first-trigger flags are
    /// raised, they are placed again on the left side, mirrored, with new speeds and walk
    /// animations.
    /// </summary>
    private IEnumerator ConteOne()
    {
        AudioSource audioSource = GetComponent<AudioSource>();
        // PlayOneShot plays the clip assigned to this object's AudioSource. The clip's length
        // later sets the earliest moment the sequence may end.
        audioSource.PlayOneShot(audioSource.clip);
        // Real time is used because it keeps running while Time.timeScale is zero, so the pause
        // during restaging does not shift the end check.
        float initTimer = Time.realtimeSinceStartup;
        float audioTime = audioSource.clip.length;

        // The four actors start in a row at x 4.6, 5.6, 6.6 and 7.6, one unit apart, all at y 0.
        GameObject mappyObj = Instantiate(Resources.Load<GameObject>("Prefabs/mappy_cb"), new Vector2(4.6f, 0), Quaternion.identity) as GameObject;
        GameObject nyamcoObj = Instantiate(Resources.Load<GameObject>("Prefabs/nyamco_cb"), new Vector2(5.6f, 0), Quaternion.identity) as GameObject;
        GameObject mewkiesObj = Instantiate(Resources.Load<GameObject>("Prefabs/mewkies_cb1"), new Vector2(6.6f, 0), Quaternion.identity) as GameObject;
        GameObject ijikeMewkies = Instantiate(Resources.Load<GameObject>("Prefabs/mewkies_cb2"), new Vector2(7.6f, 0), Quaternion.identity) as GameObject;

        MappyBreak mappy = mappyObj.GetComponent<MappyBreak>();
        MewkiesBreak ijike = ijikeMewkies.GetComponent<MewkiesBreak>();
        MewkiesBreak mewkies = mewkiesObj.GetComponent<MewkiesBreak>();
        NyamcoBreak nyamco = nyamcoObj.GetComponent<NyamcoBreak>();

        // Opening speeds are 0.05 for the first two actors and a slightly slower 0.04 for the two
        // Mewkies prefabs.
        mappy.moveSpeed = 0.05f;
        nyamco.moveSpeed = 0.05f;
        mewkies.moveSpeed = 0.04f;
        ijike.moveSpeed = 0.04f;

        // Both children must exist under this object with these exact names. Otherwise FindChild
        // returns null and the .gameObject access throws.
        GameObject firstTriggerObj = transform.FindChild("FirstTrigger").gameObject;
        GameObject secondTriggerObj = transform.FindChild("SecondTrigger").gameObject;

        // Only the first trigger object is active during the opening run. The second one is
        // switched on during the restaging.
        firstTriggerObj.SetActive(true);
        secondTriggerObj.SetActive(false);

        FirstTrigger first = firstTriggerObj.GetComponent<FirstTrigger>();
        SecondTrigger second = secondTriggerObj.GetComponent<SecondTrigger>();

        // Checks once per frame until all three first-trigger flags are true. There is no timeout,
        // so if an actor never sets its flag, this loop keeps running.
        while (true)
        {
            if(first.firstMappy && first.firstMewkies && first.firstNyamco)
            {
                // The one-second wait lets the actors go on for a moment after the last flag is
                // raised, before the scene is restaged.
                yield return StartCoroutine(TimeUtils.WaitForSecondsIgnoreTimeScale(1f));
                
                // The time scale stays at zero for the whole restaging block, which runs within a
                // single frame because nothing in it yields.
                Time.timeScale = 0f;

                // stopped is raised on every actor before it is moved. It is cleared only after
                // all positions, scales and speeds are in place.
                mappy.stopped = true;
                ijike.stopped = true;
                mewkies.stopped = true;
                nyamco.stopped = true;

                // From here on only SecondTrigger is active, so the second loop below is driven by
                // its flags.
                firstTriggerObj.SetActive(false);
                secondTriggerObj.SetActive(true);

                // Second-run speeds: the first actor speeds up to 0.055, Nyamco drops to 0.045 and
                // both Mewkies drop to 0.035.
                mappy.moveSpeed = 0.055f;
                ijike.moveSpeed = 0.035f;
                mewkies.moveSpeed = 0.035f;
                nyamco.moveSpeed = 0.045f;

                // These names must match trigger parameters in each prefab's Animator controller.
                mappyObj.GetComponent<Animator>().SetTrigger("Pacman");

                ijikeMewkies.GetComponent<Animator>().SetTrigger("IjikeWalk");
                mewkiesObj.GetComponent<Animator>().SetTrigger("IjikeWalk");
                nyamcoObj.GetComponent<Animator>().SetTrigger("IjikeWalk");

                // Each actor is teleported to the left. The first goes to x -12 and the others to
                // -5, -6 and -7, so the first starts five units behind the nearest of them.
                Vector2 mapPos = mappyObj.transform.position;
                mapPos = new Vector2(-12.0f, 0.2f);
                mappyObj.transform.position = mapPos;

                Vector2 mew2Pos = ijikeMewkies.transform.position;
                mew2Pos = new Vector2(-5.0f, 0.0f);
                ijikeMewkies.transform.position = mew2Pos;

                Vector2 mewPos = mewkiesObj.transform.position;
                mewPos = new Vector2(-6.0f, 0.0f);
                mewkiesObj.transform.position = mewPos;

                Vector2 nyaPos = nyamcoObj.transform.position;
                nyaPos = new Vector2(-7.0f, 0.0f);
                nyamcoObj.transform.position = nyaPos;

                // The first actor is mirrored and doubled in size with x -2 and y 2. The other
                // actors below only flip x to -1 and keep their y scale.
                Vector2 mapLocalScale = mappyObj.transform.localScale;
                mapLocalScale.x = -2f;
                mapLocalScale.y =2f;
                mappyObj.transform.localScale = mapLocalScale;

                Vector2 mew2LocalScale = ijikeMewkies.transform.localScale;
                mew2LocalScale.x = -1f;
                ijikeMewkies.transform.localScale = mew2LocalScale;

                Vector2 mewLocalScale = mewkiesObj.transform.localScale;
                mewLocalScale.x = -1f;
                mewkiesObj.transform.localScale = mewLocalScale;

                Vector2 nyaLocalScale = nyamcoObj.transform.localScale;
                nyaLocalScale.x = -1f;
                nyamcoObj.transform.localScale = nyaLocalScale;

                mappy.stopped = false;
                ijike.stopped = false;
                mewkies.stopped = false;
                nyamco.stopped = false;

                // Time resumes only after every actor has been released, so the restaged run
                // starts together on the next frame.
                Time.timeScale = 1f;

                break;
            }
            yield return null;
        }
        // Ends only when the three second-trigger flags are set and the clip has finished.
        while (true)
        {
            float timer = Time.realtimeSinceStartup - initTimer;
            // timer - audioTime > 0 checks that the clip has finished. For example, with a
            // 9-second clip started at real time 100, the check first passes once real time
            // exceeds 109.
            if (second.secondMappy && second.secondMewkies && second.secondNyamco && timer - audioTime > 0f)
            {
                break;
            }
            yield return null;
        }

        // Sets the shared static GameController.resultAvail flag just before unloading. The other
        // five sequences end the same way.
        GameController.resultAvail = true;
        SceneManager.UnloadScene(CoffeeBreakScene);
    }

    /// <summary>
    /// Follows the same flow as ConteOne. The differences are the RoboWalk animation for the first
    /// actor, its y of 0.4 after restaging, and a plain mirror at x scale -1 instead of the doubled
    /// size.
    /// </summary>
    private IEnumerator ConteTwo()
    {
        AudioSource audioSource = GetComponent<AudioSource>();
        audioSource.PlayOneShot(audioSource.clip);
        float initTimer = Time.realtimeSinceStartup;
        float audioTime = audioSource.clip.length;

        GameObject mappyObj = Instantiate(Resources.Load<GameObject>("Prefabs/mappy_cb"), new Vector2(4.6f, 0), Quaternion.identity) as GameObject;
        GameObject nyamcoObj = Instantiate(Resources.Load<GameObject>("Prefabs/nyamco_cb"), new Vector2(5.6f, 0), Quaternion.identity) as GameObject;
        GameObject mewkiesObj = Instantiate(Resources.Load<GameObject>("Prefabs/mewkies_cb1"), new Vector2(6.6f, 0), Quaternion.identity) as GameObject;
        GameObject ijikeMewkies = Instantiate(Resources.Load<GameObject>("Prefabs/mewkies_cb2"), new Vector2(7.6f, 0), Quaternion.identity) as GameObject;

        MappyBreak mappy = mappyObj.GetComponent<MappyBreak>();
        NyamcoBreak nyamco = nyamcoObj.GetComponent<NyamcoBreak>();
        MewkiesBreak ijike = ijikeMewkies.GetComponent<MewkiesBreak>();
        MewkiesBreak mewkies = mewkiesObj.GetComponent<MewkiesBreak>();

        mappy.moveSpeed = 0.05f;
        nyamco.moveSpeed = 0.05f;
        mewkies.moveSpeed = 0.04f;
        ijike.moveSpeed = 0.04f;

        GameObject firstTriggerObj = transform.FindChild("FirstTrigger").gameObject;
        GameObject secondTriggerObj = transform.FindChild("SecondTrigger").gameObject;

        firstTriggerObj.SetActive(true);
        secondTriggerObj.SetActive(false);

        FirstTrigger first = firstTriggerObj.GetComponent<FirstTrigger>();
        SecondTrigger second = secondTriggerObj.GetComponent<SecondTrigger>();

        while (true)
        {
            if (first.firstMappy && first.firstMewkies && first.firstNyamco)
            {
                yield return StartCoroutine(TimeUtils.WaitForSecondsIgnoreTimeScale(1f));

                Time.timeScale = 0f;

                mappy.stopped = true;
                nyamco.stopped = true;
                ijike.stopped = true;
                mewkies.stopped = true;

                firstTriggerObj.SetActive(false);
                secondTriggerObj.SetActive(true);

                mappy.moveSpeed = 0.055f;
                nyamco.moveSpeed = 0.045f;
                ijike.moveSpeed = 0.035f;
                mewkies.moveSpeed = 0.035f;

                // RoboWalk here takes the place of the trigger used for the first actor in
                // ConteOne. The other three actors switch to IjikeWalk as before.
                mappyObj.GetComponent<Animator>().SetTrigger("RoboWalk");

                nyamcoObj.GetComponent<Animator>().SetTrigger("IjikeWalk");
                ijikeMewkies.GetComponent<Animator>().SetTrigger("IjikeWalk");
                mewkiesObj.GetComponent<Animator>().SetTrigger("IjikeWalk");

                Vector2 mapPos = mappyObj.transform.position;
                mapPos = new Vector2(-12.0f, 0.4f);
                mappyObj.transform.position = mapPos;

                Vector2 mew2Pos = ijikeMewkies.transform.position;
                mew2Pos = new Vector2(-5.0f, 0.0f);
                ijikeMewkies.transform.position = mew2Pos;

                Vector2 mewPos = mewkiesObj.transform.position;
                mewPos = new Vector2(-6.0f, 0.0f);
                mewkiesObj.transform.position = mewPos;

                Vector2 nyaPos = nyamcoObj.transform.position;
                nyaPos = new Vector2(-7.0f, 0.0f);
                nyamcoObj.transform.position = nyaPos;

                Vector2 mapLocalScale = mappyObj.transform.localScale;
                mapLocalScale.x = -1.0f;
                mappyObj.transform.localScale = mapLocalScale;

                Vector2 mew2LocalScale = ijikeMewkies.transform.localScale;
                mew2LocalScale.x = -1f;
                ijikeMewkies.transform.localScale = mew2LocalScale;

                Vector2 mewLocalScale = mewkiesObj.transform.localScale;
                mewLocalScale.x = -1f;
                mewkiesObj.transform.localScale = mewLocalScale;

                Vector2 nyaLocalScale = nyamcoObj.transform.localScale;
                nyaLocalScale.x = -1f;
                nyamcoObj.transform.localScale = nyaLocalScale;

                mappy.stopped = false;
                nyamco.stopped = false;
                ijike.stopped = false;
                mewkies.stopped = false;

                Time.timeScale = 1f;

                break;
            }
            yield return null;
        }
        while (true)
        {
            float timer = Time.realtimeSinceStartup - initTimer;
            if (second.secondMappy && second.secondMewkies && second.secondNyamco && timer - audioTime > 0f)
            {
                break;
            }
            yield return null;
        }

        GameController.resultAvail = true;
        SceneManager.UnloadScene(CoffeeBreakScene);
    }

    /// <summary>
    /// Two-actor version. Only the first actor and Nyamco are spawned, and the first-trigger loop
    /// waits for just their two flags.
    /// </summary>
    private IEnumerator ConteThree()
    {
        AudioSource audioSource = GetComponent<AudioSource>();
        audioSource.PlayOneShot(audioSource.clip);
        float initTimer = Time.realtimeSinceStartup;
        float audioTime = audioSource.clip.length;

        // Nyamco starts at x 4.6, two units to the left of the first actor at 6.6. The first actor
        // is already set to RoboWalk at speed 0.055 from the start.
        GameObject mappyObj = Instantiate(Resources.Load<GameObject>("Prefabs/mappy_cb"), new Vector2(6.6f, 0.4f), Quaternion.identity) as GameObject;
        GameObject nyamcoObj = Instantiate(Resources.Load<GameObject>("Prefabs/nyamco_cb"), new Vector2(4.6f, 0), Quaternion.identity) as GameObject;

        MappyBreak mappy = mappyObj.GetComponent<MappyBreak>();
        mappyObj.GetComponent<Animator>().SetTrigger("RoboWalk");
        mappy.moveSpeed = 0.055f;

        GameObject firstTriggerObj = transform.FindChild("FirstTrigger").gameObject;
        GameObject secondTriggerObj = transform.FindChild("SecondTrigger").gameObject;

        firstTriggerObj.SetActive(true);
        secondTriggerObj.SetActive(false);

        FirstTrigger first = firstTriggerObj.GetComponent<FirstTrigger>();
        SecondTrigger second = secondTriggerObj.GetComponent<SecondTrigger>();

        while (true)
        {
            if(first.firstMappy && first.firstNyamco)
            {
                // Waits three seconds here before restaging, longer than in the other sequences.
                yield return StartCoroutine(TimeUtils.WaitForSecondsIgnoreTimeScale(3f));

                Time.timeScale = 0f;

                // Nyamco's component is fetched only here, so its opening speed is whatever value
                // the prefab holds.
                NyamcoBreak nyamco = nyamcoObj.GetComponent<NyamcoBreak>();
                mappy.stopped = true;
                nyamco.stopped = true;

                firstTriggerObj.SetActive(false);
                secondTriggerObj.SetActive(true);

                // Only Nyamco gets a new speed, 0.065. The first actor keeps the 0.055 it had from
                // the opening.
                nyamco.moveSpeed = 0.065f;

                nyamcoObj.GetComponent<Animator>().SetTrigger("RoboWalk");

                // After restaging, Nyamco starts at x -10, four units behind the first actor at
                // -6. Both are mirrored and placed at y 0.4.
                Vector2 mapPos = mappyObj.transform.position;
                mapPos = new Vector2(-6.0f, 0.4f);
                mappyObj.transform.position = mapPos;

                Vector2 nyaPos = nyamcoObj.transform.position;
                nyaPos = new Vector2(-10.0f, 0.4f);
                nyamcoObj.transform.position = nyaPos;

                Vector2 mapLocalScale = mappyObj.transform.localScale;
                mapLocalScale.x = -1f;
                mappyObj.transform.localScale = mapLocalScale;

                Vector2 nyaLocalScale = nyamcoObj.transform.localScale;
                nyaLocalScale.x = -1f;
                nyamcoObj.transform.localScale = nyaLocalScale;

                mappy.stopped = false;
                nyamco.stopped = false;

                Time.timeScale = 1f;

                break;
            }
            yield return null;
        }
        while (true)
        {
            float timer = Time.realtimeSinceStartup - initTimer;
            // The exit waits for the two second-trigger flags of these actors plus the end of the
            // clip.
            if (second.secondMappy && second.secondNyamco && timer - audioTime > 0f)
            {
                break;
            }
            yield return null;
        }

        GameController.resultAvail = true;
        SceneManager.UnloadScene(CoffeeBreakScene);
    }

    /// <summary>
    /// Two actors plus a balloon prefab. The first actor is brought back from above instead of from
    /// the left. The exit waits for Nyamco's dokkiri flag instead of the second trigger.
    /// </summary>
    private IEnumerator ConteFour()
    {
        AudioSource audioSource = GetComponent<AudioSource>();
        audioSource.PlayOneShot(audioSource.clip);
        float initTimer = Time.realtimeSinceStartup;
        float audioTime = audioSource.clip.length;

        GameObject mappyObj = Instantiate(Resources.Load<GameObject>("Prefabs/mappy_cb"), new Vector2(5.6f, 0), Quaternion.identity) as GameObject;
        GameObject nyamcoObj = Instantiate(Resources.Load<GameObject>("Prefabs/nyamco_cb"), new Vector2(6.6f, 0), Quaternion.identity) as GameObject;
        // The balloon prefab spawns at (0.2, -7), below the two actors.
        GameObject nyamcoBaloonObj = Instantiate(Resources.Load<GameObject>("Prefabs/nyamco_baloon"), new Vector2(0.2f, -7), Quaternion.identity) as GameObject;

        MappyBreak mappy = mappyObj.GetComponent<MappyBreak>();
        NyamcoBreak nyamco = nyamcoObj.GetComponent<NyamcoBreak>();

        // Both actors get the same move and jump speeds of 0.04.
        mappy.moveSpeed = 0.04f;
        mappy.jumpSpeed = 0.04f;
        nyamco.moveSpeed = 0.04f;
        nyamco.jumpSpeed = 0.04f;

        GameObject firstTriggerObj = transform.FindChild("FirstTrigger").gameObject;
        GameObject secondTriggerObj = transform.FindChild("SecondTrigger").gameObject;

        firstTriggerObj.SetActive(true);
        secondTriggerObj.SetActive(false);

        FirstTrigger first = firstTriggerObj.GetComponent<FirstTrigger>();
        SecondTrigger second = secondTriggerObj.GetComponent<SecondTrigger>();

        while (true)
        {
            // Only the first actor's flag is needed to restage.
            if (first.firstMappy)
            {
                // Two seconds pass before the restage.
                yield return StartCoroutine(TimeUtils.WaitForSecondsIgnoreTimeScale(2f));
                
                Time.timeScale = 0f;

                mappy.stopped = true;

                firstTriggerObj.SetActive(false);
                secondTriggerObj.SetActive(true);

                mappyObj.GetComponent<Animator>().SetTrigger("UpDown");

                // The first actor is placed at (0, 7) with fallFlag set and the UpDown animation.
                // Nyamco keeps its position, speed and facing.
                Vector2 mapPos = mappyObj.transform.position;
                mapPos = new Vector2(0.0f, 7.0f);
                mappyObj.transform.position = mapPos;

                mappy.fallFlag = true;

                mappy.stopped = false;

                Time.timeScale = 1f;

                break;
            }
            yield return null;
        }
        while (true)
        {
            float timer = Time.realtimeSinceStartup - initTimer;
            // SecondTrigger is activated above, but its flags are not part of this exit check.
            // Only Nyamco's dokkiri flag and the end of the clip decide it.
            if (nyamco.dokkiri && timer - audioTime > 0f)
            {
                break;
            }
            yield return null;
        }

        GameController.resultAvail = true;
        SceneManager.UnloadScene(CoffeeBreakScene);
    }

    /// <summary>
    /// Uses the same four actors and one-second wait as ConteOne. The Break components are looked
    /// up only at the restage, so the opening speeds are the prefab values, and an extra gosenzo_cb
    /// object joins the restaged scene.
    /// </summary>
    private IEnumerator ConteFive()
    {
        AudioSource audioSource = GetComponent<AudioSource>();
        audioSource.PlayOneShot(audioSource.clip);
        float initTimer = Time.realtimeSinceStartup;
        float audioTime = audioSource.clip.length;

        GameObject mappyObj = Instantiate(Resources.Load<GameObject>("Prefabs/mappy_cb"), new Vector2(4.6f, 0), Quaternion.identity) as GameObject;
        GameObject nyamcoObj = Instantiate(Resources.Load<GameObject>("Prefabs/nyamco_cb"), new Vector2(5.6f, 0), Quaternion.identity) as GameObject;
        GameObject mewkiesObj = Instantiate(Resources.Load<GameObject>("Prefabs/mewkies_cb1"), new Vector2(6.6f, 0), Quaternion.identity) as GameObject;
        GameObject ijikeMewkies = Instantiate(Resources.Load<GameObject>("Prefabs/mewkies_cb2"), new Vector2(7.6f, 0), Quaternion.identity) as GameObject;

        GameObject firstTriggerObj = transform.FindChild("FirstTrigger").gameObject;
        GameObject secondTriggerObj = transform.FindChild("SecondTrigger").gameObject;

        firstTriggerObj.SetActive(true);
        secondTriggerObj.SetActive(false);

        FirstTrigger first = firstTriggerObj.GetComponent<FirstTrigger>();
        SecondTrigger second = secondTriggerObj.GetComponent<SecondTrigger>();

        while (true)
        {
            if (first.firstMappy && first.firstMewkies && first.firstNyamco)
            {
                yield return StartCoroutine(TimeUtils.WaitForSecondsIgnoreTimeScale(1f));

                Time.timeScale = 0f;

                MappyBreak mappy = mappyObj.GetComponent<MappyBreak>();
                MewkiesBreak ijike = ijikeMewkies.GetComponent<MewkiesBreak>();
                MewkiesBreak mewkies = mewkiesObj.GetComponent<MewkiesBreak>();
                NyamcoBreak nyamco = nyamcoObj.GetComponent<NyamcoBreak>();

                mappy.stopped = true;
                ijike.stopped = true;
                mewkies.stopped = true;
                nyamco.stopped = true;

                firstTriggerObj.SetActive(false);
                secondTriggerObj.SetActive(true);

                mappy.moveSpeed = 0.055f;
                ijike.moveSpeed = 0.035f;
                mewkies.moveSpeed = 0.035f;
                nyamco.moveSpeed = 0.045f;

                // Uses the non-generic Resources.Load with an as cast. The object spawns at (-6,
                // 0), the same x the first actor and the ijike Mewkies are moved to below.
                GameObject gosenzoObj = Instantiate(Resources.Load("Prefabs/gosenzo_cb"), new Vector2(-6f, 0), Quaternion.identity) as GameObject;

                // The first actor goes to x -6 and is raised to y 0.8, then the others go to -6,
                // -7 and -8. No animator triggers are set in this sequence.
                Vector2 mapPos = mappyObj.transform.position;
                mapPos = new Vector2(-6f, 0.8f);
                mappyObj.transform.position = mapPos;

                Vector2 mew2Pos = ijikeMewkies.transform.position;
                mew2Pos = new Vector2(-6f, 0.0f);
                ijikeMewkies.transform.position = mew2Pos;

                Vector2 mewPos = mewkiesObj.transform.position;
                mewPos = new Vector2(-7f, 0.0f);
                mewkiesObj.transform.position = mewPos;

                Vector2 nyaPos = nyamcoObj.transform.position;
                nyaPos = new Vector2(-8f, 0.0f);
                nyamcoObj.transform.position = nyaPos;

                Vector2 mapLocalScale = mappyObj.transform.localScale;
                mapLocalScale.x = -1f;
                mappyObj.transform.localScale = mapLocalScale;

                Vector2 mew2LocalScale = ijikeMewkies.transform.localScale;
                mew2LocalScale.x = -1f;
                ijikeMewkies.transform.localScale = mew2LocalScale;

                Vector2 mewLocalScale = mewkiesObj.transform.localScale;
                mewLocalScale.x = -1f;
                mewkiesObj.transform.localScale = mewLocalScale;

                Vector2 nyaLocalScale = nyamcoObj.transform.localScale;
                nyaLocalScale.x = -1f;
                nyamcoObj.transform.localScale = nyaLocalScale;

                mappy.stopped = false;
                ijike.stopped = false;
                mewkies.stopped = false;
                nyamco.stopped = false;

                Time.timeScale = 1f;

                break;
            }
            yield return null;
        }
        while (true)
        {
            float timer = Time.realtimeSinceStartup - initTimer;
            // The exit condition is the same as in ConteOne: all three second-trigger flags and
            // the end of the clip.
            if (second.secondMappy && second.secondMewkies && second.secondNyamco && timer - audioTime > 0f)
            {
                break;
            }
            yield return null;
        }

        GameController.resultAvail = true;
        SceneManager.UnloadScene(CoffeeBreakScene);
    }

	/// <summary>
	/// Reverses the trigger order. The first trigger stays inactive the whole time, the only
	/// restage happens when SecondTrigger's Nyamco flag is set, and the exit waits for Nyamco's
	/// pukupuku flag.
	/// </summary>
	private IEnumerator ConteSix()
	{
		AudioSource audioSource = GetComponent<AudioSource>();
		audioSource.PlayOneShot(audioSource.clip);
		float initTimer = Time.realtimeSinceStartup;
		float audioTime = audioSource.clip.length;

		// Spawns two mappyKids instances at x -5 and -6, with happyFlag set only on the first,
		// then Nyamco at -10.
		GameObject happy = Instantiate(Resources.Load<GameObject>("Prefabs/mappyKids"), new Vector2(-5.0f, 0), Quaternion.identity) as GameObject;
		happy.GetComponent<MappyKids>().happyFlag = true;
		GameObject lucky = Instantiate(Resources.Load<GameObject>("Prefabs/mappyKids"), new Vector2(-6.0f, 0), Quaternion.identity) as GameObject;
		GameObject nyamcoObj = Instantiate(Resources.Load<GameObject>("Prefabs/nyamco_cb"), new Vector2(-10.0f, 0), Quaternion.identity) as GameObject;

		// All three start mirrored at x scale -1 and are flipped back to 1 during the restage.
		Vector2 happyLocalScale = happy.transform.localScale;
		happyLocalScale.x = -1f;
		happy.transform.localScale = happyLocalScale;

		Vector2 luckyLocalScale = lucky.transform.localScale;
		luckyLocalScale.x = -1f;
		lucky.transform.localScale = luckyLocalScale;

		Vector2 nyaLocalScale = nyamcoObj.transform.localScale;
		nyaLocalScale.x = -1f;
		nyamcoObj.transform.localScale = nyaLocalScale;

		NyamcoBreak nyamco = nyamcoObj.GetComponent<NyamcoBreak>();

		GameObject firstTriggerObj = transform.FindChild("FirstTrigger").gameObject;
		GameObject secondTriggerObj = transform.FindChild("SecondTrigger").gameObject;

		// FirstTrigger is never activated in this sequence, so first is fetched but its flags play
		// no part.
		firstTriggerObj.SetActive(false);
		secondTriggerObj.SetActive(true);

		FirstTrigger first = firstTriggerObj.GetComponent<FirstTrigger>();
		SecondTrigger second = secondTriggerObj.GetComponent<SecondTrigger>();

		while (true)
		{
			if (second.secondNyamco)
			{
				yield return StartCoroutine(TimeUtils.WaitForSecondsIgnoreTimeScale(1f));

				Time.timeScale = 0f;

				nyamco.stopped = true;

				// These repeat the state set before the loop and change nothing.
				firstTriggerObj.SetActive(false);
				secondTriggerObj.SetActive(true);

				nyamco.moveSpeed = 0.055f;

				// The restage moves the kids to x 3.6 and 4.5 and Nyamco to 7.6. Only Nyamco is
				// stopped and given the new speed of 0.055.
				Vector2 happyPos = happy.transform.position;
				happyPos = new Vector2(3.6f, 0.0f);
				happy.transform.position = happyPos;

				Vector2 luckyPos = lucky.transform.position;
				luckyPos = new Vector2(4.5f, 0.0f);
				lucky.transform.position = luckyPos;

				Vector2 nyaPos = nyamcoObj.transform.position;
				nyaPos = new Vector2(7.6f, 0.0f);
				nyamcoObj.transform.position = nyaPos;

				// taizou spawns at x 9.38, to the right of Nyamco.
				GameObject taizouObj = Instantiate(Resources.Load<GameObject>("Prefabs/taizou"), new Vector2(9.38f, 0), Quaternion.identity) as GameObject;

				happyLocalScale = happy.transform.localScale;
				happyLocalScale.x = 1f;
				happy.transform.localScale = happyLocalScale;

				luckyLocalScale = lucky.transform.localScale;
				luckyLocalScale.x = 1f;
				lucky.transform.localScale = luckyLocalScale;

				nyaLocalScale = nyamcoObj.transform.localScale;
				nyaLocalScale.x = 1f;
				nyamcoObj.transform.localScale = nyaLocalScale;

				nyamco.stopped = false;

				Time.timeScale = 1f;

				break;
			}
			yield return null;
		}
		while (true)
		{
			float timer = Time.realtimeSinceStartup - initTimer;
			// The exit does not check any trigger flag. It waits for Nyamco's pukupuku flag and
			// the end of the clip.
			if (nyamco.pukupuku && timer - audioTime > 0f)
			{
				break;
			}
			yield return null;
		}

		// Same finish as the other sequences: set the shared result flag, then unload this scene
		// by name.
		GameController.resultAvail = true;
		SceneManager.UnloadScene(CoffeeBreakScene);
	}
}
