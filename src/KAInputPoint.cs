using UnityEngine;
using System;

/// <summary>
/// Class to represent tap states, position and time independent of platform
/// </summary>
public class KAInputPoint
{
    public Vector2 position = Vector2.zero; // in screen space
    public float time = 0.0f;
    private Vector3? worldPosition = null;

    
    public KAInputPoint()
    {
              
    }

    public KAInputPoint(Touch touch)
    {      
        Set(touch.position);  
    }

    public KAInputPoint(Vector2 position)
    {           
        Set(position);
    }

    public KAInputPoint(Vector2 position, float time)
    {        
        Set(position, time);
    }
    
    public float  ViewportX
    {
        get
        {
            return position.x / Screen.width;
        }
    }
    
    public float ScreenX
    {
        get
        {
            return position.x;
        }
    }

    public Vector3 WorldPosition
    {
        get
        {
			if(!worldPosition.HasValue)
			{
				worldPosition = Camera.main.ScreenToWorldPoint(new Vector3(position.x, position.y, 10));
			}
            return worldPosition.Value;
        }
    }
    
    /// <summary>
    /// Set the data for this input point.
    /// </summary>
    /// <param name="touch">The iOS Touch.</param>
    public void Set(Touch touch)
    {
        Set(touch.position);
    }
    
    /// <summary>
    /// Set the position with the current time.
    /// </summary>
    /// <param name="position">Position in screen space.</param>
    public void Set(Vector2 position)
    {
        Set(position, Time.realtimeSinceStartup);
    }
    
    /// <summary>
    /// Set the position and time of this input point.
    /// </summary>
    /// <param name="position">Position in screen space.</param>
    /// <param name="time">Time in seconds.</param>
    public void Set(Vector2 position, float time)
    {
		worldPosition = null;
        this.position = position;
        this.time = time;
    }
    
    /// <summary>
    /// Copy the position and time from another input point.
    /// </summary>
    /// <param name="sourceInputPoint">Input point to copy from.</param>
    public void Copy(KAInputPoint sourceInputPoint)
    {
        Set(sourceInputPoint.position, sourceInputPoint.time);
    }	
    
    /// <summary>
    /// Returns a <see cref="System.String"/> that represents the current <see cref="KAInputPoint"/>.
    /// </summary>
    /// <returns>A <see cref="System.String"/> that represents the current <see cref="KAInputPoint"/>.</returns>
    public override string ToString()
    {
        return string.Format("[KAInputPoint: Position={0}, Time={1}]", position, time);
    }
}
