using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;

public class PlayerController : MonoBehaviour
{
    public const string BALLSPEEDSTR = "BALLSPEED";

    private static Vector3 calibrateVector;
    public static bool isGameRunning;
    private static int ballSpeed;

    public static int BallSpeed
    {
        get { return ballSpeed; }

        set
        {
            ballSpeed = value;
            PlayerPrefs.SetInt(BALLSPEEDSTR, ballSpeed);
        }
    }

    void Start()
    {
        // Persists across scenes, and state is held in statics.
        DontDestroyOnLoad(gameObject);
        LoadCaliberVector();    
    }
    private void LoadCaliberVector()
    {       
        int cx = PlayerPrefs.GetInt("CX", 0);
        // Defaults are stored in tenths: (0, -6, -7) becomes (0, -0.6, -0.7).
        int cy = PlayerPrefs.GetInt("CY", -6);
        int cz = PlayerPrefs.GetInt("CZ", -7);
        calibrateVector = new Vector3(cx/ 10f, cy / 10f, cz / 10f);

        // The setter also writes the loaded value back to PlayerPrefs. The default speed is 20.
        BallSpeed = PlayerPrefs.GetInt(BALLSPEEDSTR, 20);
    }


    void Update()
    {
        Vector3 tilt = Vector3.zero;
        
        //change gravity only, not need access eac ball rigidbody comp and set force  
        Physics2D.gravity = tilt;  //not to interfare with z axis, not display any error in console
        Physics.gravity = tilt;
        if (isGameRunning)
        {
            // Casting to int truncates toward zero to one decimal, e.g. 0.57 gives 5, which gives
            // 0.5.
            int tempx = (int)(Input.acceleration.x * 10);
            int tempy = (int)(Input.acceleration.y * 10);
            int tempz = (int)(Input.acceleration.z * 10);
            tilt = new Vector3(tempx / 10f, tempy / 10f, tempz / 10f);
            // With the default z of -0.7, suppY is 0.3, so tilt.y 0.2 becomes 0.5.
            if (tilt.y > 0)//Check gravity > 0
            {
                float suppY = 1f + calibrateVector.z;
                tilt = new Vector3(tilt.x - calibrateVector.x, tilt.y + suppY, 0);                //Get x-y direction Difference
            }               
            else
            
                tilt = new Vector3(tilt.x - calibrateVector.x, calibrateVector.z - tilt.z, 0); //Get x direction Difference


            // For example, x 0.3 at speed 20 gives 60, which gives gravity 6.
            int tempx1 = (int)(tilt.x * 10 * ballSpeed);                                      //Temp value multiplied by ball speed and different parameters that is offset from where the ball is.
            int tempy1 = (int)(tilt.y * 10 * ballSpeed);
            Physics2D.gravity = new Vector2(tempx1 / 10f, tempy1 / 10f);

        }


    }

    /// <summary>
    /// Set Offset Point for spasific device v.v(Gravity)
    /// </summary>
    public static void Calibrate(Vector3 resultVector)
    {
        calibrateVector = resultVector;

        //reduce it's decimal point to 1
        int tempx = (int)(calibrateVector.x * 10);
        int tempy = (int)(calibrateVector.y * 10);
        int tempz = (int)(calibrateVector.z * 10);
        calibrateVector = new Vector3(tempx / 10f, tempy / 10f, tempz / 10f);

        PlayerPrefs.SetInt("CX", tempx);
        PlayerPrefs.SetInt("CY", tempy);
        PlayerPrefs.SetInt("CZ", tempz);
    }

    public static void SetSpeed(int value)
    {
        BallSpeed = value;
    }
}
