/*
 * Gives a traffic vehicle an engine loop that changes with its Movement component's maxSpeed. It
 * creates an "Engine" channel in Awake and starts the idle car loop in Start. Each frame it picks
 * one of four loops from the vehicle type and whether maxSpeed is above 0.5.
 */
using UnityEngine;

public class GenericCarAudio : MonoBehaviour {

    /// <summary>
    /// NORMAL and BIG are aliases with the same values as Car and Truck, so NORMAL also passes the
    /// Car test in Update.
    /// </summary>
    public enum VehicleType
    {
        Car,
        Truck,
        NORMAL = Car,
        BIG = Truck,
    }
    public VehicleType type = VehicleType.Car;

    private Movement m_movement;
    private AudioSource m_audioSource;

    void Awake()
    {
        m_movement = gameObject.GetComponent<Movement>();
        m_audioSource = AudioManager.instance.AddAudioSource(gameObject, "Engine");
    }

	void Start () {
        // Start plays the car idle loop for every vehicle type. The first Update swaps it if the
        // vehicle is a truck or is already moving.
        AudioManager.instance.Play(gameObject, "Engine", "Sfx_Other_vehicle's_engine_car_still_loop", 0.5f, true, 1f, false, 0f, 20.0f);
    }

    void Update()
    {
        if (type == VehicleType.Car)
        {
            if (m_movement.maxSpeed > 0.5f)
            {
                // Checking for the specific clip makes the swap happen only when the wanted loop
                // changes, instead of restarting the loop every frame. For example, maxSpeed
                // rising from 0.4 to 0.6 triggers one switch to the moving loop.
                if (!AudioManager.instance.isPlaying(gameObject, "Engine", "Sfx_Other_vehicle's_engine_car_moving_loop"))
                {
                    AudioManager.instance.Stop(gameObject, "Engine");
                    AudioManager.instance.Play(gameObject, "Engine", "Sfx_Other_vehicle's_engine_car_moving_loop", 0.5f, true, 1f, false, 0f, 20.0f, 130);
                }
            }
            else
            {
                if (!AudioManager.instance.isPlaying(gameObject, "Engine", "Sfx_Other_vehicle's_engine_car_still_loop"))
                {
                    AudioManager.instance.Stop(gameObject, "Engine");
                    AudioManager.instance.Play(gameObject, "Engine", "Sfx_Other_vehicle's_engine_car_still_loop", 0.5f, true, 1f, false, 0f, 20.0f);
                }
            }
        }
        else
        {
            if (m_movement.maxSpeed > 0.5f)
            {
                if (!AudioManager.instance.isPlaying(gameObject, "Engine", "Sfx_Other_vehicle's_engine_truck_moving_loop"))
                {
                    AudioManager.instance.Stop(gameObject, "Engine");
                    AudioManager.instance.Play(gameObject, "Engine", "Sfx_Other_vehicle's_engine_truck_moving_loop", 0.5f, true, 1f, false, 0f, 20.0f);
                }
            }
            else
            {
                if (!AudioManager.instance.isPlaying(gameObject, "Engine", "Sfx_Other_vehicle's_engine_truck_still_loop"))
                {
                    AudioManager.instance.Stop(gameObject, "Engine");
                    AudioManager.instance.Play(gameObject, "Engine", "Sfx_Other_vehicle's_engine_truck_still_loop", 0.5f, true, 1f, false, 0f, 20.0f);
                }
            }
        }
    }
}
