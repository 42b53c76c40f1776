using UnityEngine;

//=========================================  
// Represents a point in time (i.e. a time event) on a clock in seconds  
//========================================= 

public struct ClockTime
{
	public float time;
	public float startTime;

	//=========================================  
	// Get the time in hours  
	//========================================= 
	public int Hours
	{
		get
		{
			return Mathf.FloorToInt(time / 3600.0f);
		}
	}

	//=========================================  
	// Get the time in minutes  
	//========================================= 
	public int Minutes
	{
		get
		{
			// Minutes within the hour: 3725.4 s gives 3725 % 3600 = 125, then 125 / 60 gives 2.
			return (int)(((int)time % 3600) / 60.0f);
		}
	}

	//=========================================  
	// Get the time in seconds  
	//========================================= 
	public int Seconds
	{
		get
		{
			// Truncates the fraction first: 3725.4 s gives 3725 % 60 = 5.
			return ((int)time % 60);
		}
	}
};

//=========================================  
// Utility class for managing the basic functionality of a clock  
//========================================= 

public class ClockTimer
{
	public float time;  // The amount of time in seconds  
	public float startTime;

	//Allows clock event listener to be notified when timer expires  
	public delegate void OnTimerExpiredDelegate();
	public OnTimerExpiredDelegate OnTimerExpired;

	//=========================================  
	// Gets the clock time in hours  
	//=========================================
	public int Hours
	{
		get
		{
			return Mathf.FloorToInt(time / 3600.0f);
		}
	}

	//=========================================  
	// Gets the clock time in minutes  
	//=========================================
	public int Minutes
	{
		get
		{
			return (int)(((int)time % 3600) / 60.0f);
		}
	}

	//=========================================  
	// Gets the clock time seconds  
	//=========================================
	public int Seconds
	{
		get
		{
			return ((int)time % 60);
		}
	}

	//=========================================  
	// Sets the timer to the specified time in seconds  
	//========================================= 
	public void Start(float time)
	{
		// A time of 0 or below never triggers OnTimerExpired, because Update only fires while time
		// is positive.
		this.time = time;
	}

	//=========================================  
	// Update the timer based on the frame rate  
	//========================================= 
	public void Update()
	{
		// Subtracts whole frames while more than a frame remains; the final frame, whole or
		// partial, clamps to 0 instead of going negative and raises expiry.
		if (time > Time.deltaTime)
		{
			time -= Time.deltaTime;
		}
		else if (time > 0.0f)
		{
			// Once time is 0 both branches fail, so expiry fires only once per Start.
			time = 0.0f;

			// If timer is expired notify listener (if any)  
			if (this.OnTimerExpired != null)
			{
				this.OnTimerExpired();
			}
		}
	}

	//=========================================  
	// Convert a floating point representation of time to a user friendly string  
	//=========================================
	public static string TimeToString(float input, int fmtOption)
	{
		// convert to component + remove milliseconds  
		int h = Mathf.FloorToInt(input / 3600.0f);
		// Hours are floored and minutes wrap at 60, so 3725 s gives h = 1, m = 2, s = 5.
		int m = (int)(((int)input % 3600) / 60.0f);
		int s = (((int)input % 60));

		// Format the string based on option specified  
		string h_str = string.Empty;
		string m_str = string.Empty;
		string s_str = string.Empty;

		// hours  
		if (fmtOption == 1)
		{
			if (h < 10)
			{
				h_str = ("0" + h);
			}
			else
			{
				h_str = h.ToString();
			}
		}

		// Minutes  
		if (m < 10)
		{
			m_str = ("0" + m);
		}
		else
		{
			m_str = m.ToString();
		}

		// Seconds  
		if (s < 10)
		{
			s_str = ("0" + s);
		}
		else
		{
			s_str = s.ToString();
		}

		// Construct formatted string  
		if (fmtOption == 1)
		{
			return (h_str + ":" + m_str + ":" + s_str);
		}

		// Any fmtOption other than 1 drops the hours: 3725 s gives "02:05", not "62:05".
		return (m_str + ":" + s_str);
	}  // End of method TimeToString  
};
