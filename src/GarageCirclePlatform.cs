/*
 * Rotates a ring of vehicle platforms about this object's vertical axis and hands mouse spinning
 * to the platform at index. UIArrowGarage sends ChangePosition, which moves the index, then
 * OnMoveAtAngle, which eases the ring through the given angle. When the turn ends, the indexed
 * platform gets its DragObject back and OnChangeVehicle reports the index. Selecting a category or
 * a vehicle stops any turn and puts the ring and platforms back to their start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GarageCirclePlatform : MonoBehaviour
{
    
    public Transform[] targets;

    public float initAngle;
    public float distance = 10f;

    public Interpolate.EaseType easeType;
    public Interpolate.Function ease;

    public float speed = 50.0f;
    public float duration = 1.0f;
   
    float time;
    float angle;
    /// <summary>
    /// True while ChangeAngle runs; until it ends, new clicks change neither index nor angle.
    /// </summary>
    bool onRotation;
    Quaternion initRotation;

    int index = 0;

    void Awake()
    {
       Messenger<VehicleType>.AddListener("SelectCategory", OnSelectCategory);
       Messenger<string>.AddListener("SelectVehicle", OnSelectVehicle);
    }


    void Start () 
    {
        ease = Interpolate.Ease(easeType);

        initRotation = transform.localRotation;
        InitPositionsSpot(distance);
        // Lets the mouse spin the platform at index 0 from the start.
        UnlockedRotation(index);

        for (int i = 0; i < targets.Length; i++)
        {
            targets[i].localRotation = Quaternion.Euler(0, 60, 0);
        }
	}

    void OnSelectCategory(VehicleType type)
    {
        Reset();
    }

    void OnSelectVehicle(string vehicle)
    {
        Reset();
    }

    void Reset()
    {
        if (onRotation)
        {
            // Stopping by name works because OnMoveAtAngle starts ChangeAngle by its name.
            StopCoroutine("ChangeAngle");
        }

        for (int i = 0; i < targets.Length; i++)
        {
            targets[i].position = Vector3.zero;
        }

        transform.localRotation = Quaternion.identity;
        angle =0;
        initRotation = Quaternion.identity;
        onRotation = false;
        // Spreads the platforms round the ring again, at the distance last asked for.
        InitPositionsSpot(distance);

        LockedRotation();
        index = 0;
        targets[index].localRotation = Quaternion.Euler(0, 60, 0);
        UnlockedRotation(index);
        // Reports platform 0 so listeners match the reset ring.
        Messenger<int>.Broadcast("OnChangeVehicle", 0, MessengerMode.DONT_REQUIRE_LISTENER);
    }

    void ChangePosition(int amount)
    {
        // Freezes every platform at its fixed heading even when a turn is already running.
        LockedRotation();
        if (!onRotation) {
            index += amount;
            if (index < 0) {
                // Wraps within three positions: stepping -1 from 0 gives 2, and +1 from 2 gives 0.
                index = 2;
            }
            else if (index > 2)
            {
                index = 0;
            }
            
        }
        
        
    }

    void LockedRotation()
    {
        for (int i = 0; i < targets.Length; i++)
        {
            targets[i].GetComponent<DragObject>().init = false;
            targets[i].GetComponent<DragObject>().enabled = false;
            targets[i].GetComponent<PlatformsOrientation>().enabled = true;
        }
    }

    void UnlockedRotation(int index)
    {
        if(targets.Length>index)
        {
            targets[index].GetComponent<PlatformsOrientation>().enabled = false;
            targets[index].GetComponent<DragObject>().enabled = true;
            targets[index].GetComponent<DragObject>().Initialize();
        }
    }

    void OnMoveAtAngle(float _angle)
    {
        if (!onRotation)
        {
            onRotation = true;

            StopCoroutine("ChangeAngle");
            StartCoroutine("ChangeAngle", _angle);
        }
    }

    IEnumerator ChangeAngle(float _angle)
    {
        time = 0f;
        // Each turn adds to the rotation the ring already has, because Update applies angle on top
        // of initRotation.
        initRotation = transform.localRotation;
        while(duration>time)
        {
            time = Mathf.Clamp(time + Time.deltaTime, 0, duration);

            angle = ease(0, Mathf.Abs(_angle), time, duration);
            // Eases the magnitude and then restores the sign, so -120 turns the other way along
            // the same curve.
            angle *= Mathf.Sign(_angle);
            yield return 0;
        }

		Messenger<GarageAudio.Audio,string>.Broadcast("GarageAudio",GarageAudio.Audio.Rotation,"Stop", MessengerMode.DONT_REQUIRE_LISTENER);
        onRotation = false;
        UnlockedRotation(index);
        Messenger<int>.Broadcast("OnChangeVehicle", index, MessengerMode.DONT_REQUIRE_LISTENER);
    }

    public void InitPositionsSpot(float _distance)
    {
        var initialAngle = initAngle;
        distance = _distance;
        

        for (int i = 0; i < targets.Length; i++)
        {
            targets[i].position = (transform.position - targets[i].position).normalized * _distance;

            float x = transform.position.x + (Mathf.Cos(initialAngle * Mathf.Deg2Rad));
            float z = transform.position.z + (Mathf.Sin(initialAngle * Mathf.Deg2Rad));
            
            var pointA = new Vector3(x, targets[i].position.y, z);
            var pointDistance = (new Vector3(transform.position.x, targets[i].position.y, transform.position.z) - pointA).normalized * _distance;
            // Places the platform _distance from this object's centre in the horizontal plane, in
            // the direction given by initialAngle, keeping the height it got just above.
            targets[i].position = new Vector3(transform.position.x, targets[i].position.y, transform.position.z) + pointDistance;
            
            
            // Integer division: three targets are spaced 120 degrees apart, and seven would get
            // 51.
            initialAngle += 360 / targets.Length;
        }
    }

    void Update()
    {
        transform.localRotation = Quaternion.AngleAxis(angle, Vector3.up) * initRotation;
    }

    void OnDestroy()
    {
        Messenger<VehicleType>.RemoveListener("SelectCategory", OnSelectCategory);
        Messenger<string>.RemoveListener("SelectVehicle", OnSelectVehicle);
    }

}
