using UnityEngine;

/// <summary>
/// Drives the Runner on the same object at maxSpeed, in FixedUpdate or (fixedUpdate off) in Update.
/// </summary>
public class Movement : MonoBehaviour
{
	public float maxSpeed = 10f;
	public bool fixedUpdate = true;

	private Runner m_runner;

	void Awake()
	{
		m_runner = GetComponent<Runner>();
	}

	void FixedUpdate()
	{
		if(fixedUpdate)
		{
			m_runner.Move(maxSpeed * Time.deltaTime);
		}
	}

	void Update()
	{
		if(!fixedUpdate)
		{
			m_runner.Move(maxSpeed * Time.deltaTime);
		}
	}
}
