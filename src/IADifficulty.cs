/*
 * Adjusts this AI car's top speed every frame based on how it stands against racer 0 from
 * RacerManager. Awake stores the car's base speed and rotation factors before any scaling, so each
 * frame scales from those stored values and changes do not pile up. When the player's rank value
 * is greater than this racer's, the speed factor falls from 1.0 toward 0.7 as the checkpoint gap
 * grows. Otherwise it rises from 1.0 toward 1.3, and both rotation factors get +10.
 */
using UnityEngine;

public class IADifficulty : MonoBehaviour {


    private IAController iacontrol;
    private CarSimpleController csc;
    private Racer racer;
    /// <summary>
    /// Multiplies every speed factor; in the second branch the product is capped at
    /// maxFactorValue_go.
    /// </summary>
    public float difficulty = 1;
    public int numMaxCheckpoints_wait = 6;
    public float minFactorValue_wait = 0.7f;
    public int numMinCheckpoints_wait = 1;
    public float maxFactorValue_wait = 1.0f;

    public int numMaxCheckpoints_go = 5;
    public int numMinCheckpoints_go = 0;
    public float maxFactorValue_go = 1.3f;
    public float minFactorValue_go = 1.0f;
    /// <summary>
    /// Base values copied from CarSimpleController in Awake.
    /// </summary>
    public float maxSpeed;
    public float max_rotation_factor;
    public float min_rotation_factor;


    private Racer player;

	// Use this for initialization
	void Awake () {
        // Needs CollisionTriggerControl, IAController and CarSimpleController on the same object.
        racer = GetComponent<CollisionTriggerControl>().racer;
        iacontrol = GetComponent<IAController>();
        csc = GetComponent<CarSimpleController>();

        this.maxSpeed = csc.maxSpeed;
        this.max_rotation_factor = csc.max_rotation_factor;
        this.min_rotation_factor = csc.min_rotation_factor;
	}

    void Start()
    {
        // Racer index 0 is used as the player to compare against.
        this.player = RacerManager.Instance.getRacer(0);
    }
	
	// Update is called once per frame
	void Update ()
    {

        if (player.rank > racer.rank)
        {
            // Si estoy detrás
            int numLapPlayer = player.getLap();
            int numLapRacer = racer.getLap();

            if (numLapRacer == numLapPlayer)
            {
                int numCheckpointsPlayer = player.getNumTriggers();
                int numCheckpointsRacer = racer.getNumTriggers();
                int distanceCheckpoints = Mathf.Abs(numCheckpointsRacer - numCheckpointsPlayer);

                // The gap is clamped to [1, 6] at default values; numMin and numMax must differ,
                // or the slope divides by zero.
                distanceCheckpoints = Mathf.Clamp(distanceCheckpoints, this.numMinCheckpoints_wait, numMaxCheckpoints_wait);

                // Straight line from maxFactorValue_wait at the minimum gap down to
                // minFactorValue_wait at the maximum gap, e.g. a gap of 3 gives -0.06*2+1.0 =
                // 0.88.
                float difficultyFactor = (minFactorValue_wait - maxFactorValue_wait) / (numMaxCheckpoints_wait - numMinCheckpoints_wait)* (distanceCheckpoints - numMinCheckpoints_wait) + maxFactorValue_wait;
                difficultyFactor = difficultyFactor * difficulty;

                iacontrol.updateValuesFromDifficulty(maxSpeed*difficultyFactor, max_rotation_factor, min_rotation_factor);
            }
            else
            {
                // On a different lap the lowest factor is used.
                iacontrol.updateValuesFromDifficulty(maxSpeed * minFactorValue_wait * difficulty, max_rotation_factor, min_rotation_factor);
            }

        }
        else
        {
            // Si estoy delante
            int numLapPlayer = player.getLap();
            int numLapRacer = racer.getLap();

            if (numLapRacer == numLapPlayer)
            {
                int numCheckpointsPlayer = player.getNumTriggers();
                int numCheckpointsRacer = racer.getNumTriggers();
                int distanceCheckpoints = Mathf.Abs(numCheckpointsRacer - numCheckpointsPlayer);

                distanceCheckpoints = Mathf.Clamp(distanceCheckpoints, this.numMinCheckpoints_go, numMaxCheckpoints_go);

                // Straight line from 1.0 at gap 0 up to 1.3 at gap 5, e.g. a gap of 2 gives
                // 0.06*2+1.0 = 1.12.
                float difficultyFactor = (maxFactorValue_go - minFactorValue_go) / (numMaxCheckpoints_go - numMinCheckpoints_go) * (distanceCheckpoints - numMinCheckpoints_go) + minFactorValue_go;
                difficultyFactor = Mathf.Clamp(difficultyFactor*difficulty, 0, maxFactorValue_go);

                iacontrol.updateValuesFromDifficulty(maxSpeed * difficultyFactor, max_rotation_factor + 10f, min_rotation_factor + 10f);
            }
            else
            {
                // On a different lap the highest factor is used, still capped at 1.3 after
                // difficulty is applied.
                float difficultyFactor = maxFactorValue_go;
                difficultyFactor = Mathf.Clamp(difficultyFactor * difficulty, 0, maxFactorValue_go);

                iacontrol.updateValuesFromDifficulty(maxSpeed * difficultyFactor, max_rotation_factor + 10f, min_rotation_factor + 10f);
                
            }
        }
    }


    public void setDifficulty(float value)
    {
        this.difficulty = value;
    }
}
