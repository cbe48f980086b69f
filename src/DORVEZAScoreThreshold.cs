using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

/// <summary>
/// DORVEZA score threshold.
/// </summary>
public class DORVEZAScoreThreshold
{
	protected int									score;
	protected Action<DORVEZAScoreThreshold> 	onComplete;
	protected bool									completed;
	
	/// <summary>
	/// Initializes a new instance of the <see cref="DORVEZAScoreThreshold"/> class.
	/// </summary>
	/// <param name='score_'>
	/// Score_.
	/// </param>
	/// <param name='onComplete_'>
	/// On complete_.
	/// </param>
	public DORVEZAScoreThreshold(int score_, Action<DORVEZAScoreThreshold> onComplete_)
	{
		score = score_;
		onComplete = onComplete_;
	}
	
	/// <summary>
	/// Gets a value indicating whether this instance is completed.
	/// </summary>
	/// <value>
	/// <c>true</c> if this instance is completed; otherwise, <c>false</c>.
	/// </value>
	public bool IsCompleted { get { return completed; } }

	/// <summary>
	/// Gets the score.
	/// </summary>
	/// <value>
	/// The score.
	/// </value>
	public int Score { get { return score; } }
	
	/// <summary>
	/// Check the specified previousScore and newScore.
	/// </summary>
	/// <param name='previousScore'>
	/// Previous score.
	/// </param>
	/// <param name='newScore'>
	/// New score.
	/// </param>
	public void Check(int previousScore, int newScore)
	{
		if (!completed && DORVEZAMath.DidTransition(previousScore, newScore, score, false))
		{
			DidComplete();
		}
	}
	
	/// <summary>
	/// Marks the threshold as completed and invokes the callback.
	/// </summary>
	protected void DidComplete()
	{
		completed = true;
		if (onComplete != null)
		{
			onComplete(this);
		}
	}
}

/// <summary>
/// DORVEZA score threshold set.
/// </summary>
public class DORVEZAScoreThresholdSet
{
	protected List<DORVEZAScoreThreshold> 	scoreThresholds;

	/// <summary>
	/// Initializes a new instance of the <see cref="DORVEZAScoreThresholdSet"/> class.
	/// </summary>
	public DORVEZAScoreThresholdSet()
	{
		scoreThresholds = new List<DORVEZAScoreThreshold>();
	}
	
	/// <summary>
	/// Add the specified scoreThreshold.
	/// </summary>
	/// <param name='scoreThreshold'>
	/// Score threshold.
	/// </param>
	public virtual void Add(DORVEZAScoreThreshold scoreThreshold)
	{
		scoreThresholds.Add(scoreThreshold);
	}
	
	/// <summary>
	/// Check the specified previousScore and newScore.
	/// </summary>
	/// <param name='previousScore'>
	/// Previous score.
	/// </param>
	/// <param name='newScore'>
	/// New score.
	/// </param>
	public void Check(int previousScore, int newScore)
	{
		for (int i = 0;i < scoreThresholds.Count;)
		{
			DORVEZAScoreThreshold scoreThreshold = scoreThresholds[i];
			scoreThreshold.Check(previousScore, newScore);
			if (scoreThreshold.IsCompleted)
			{
				scoreThresholds.RemoveAt(i);
			}
			else
			{
				++i;
			}
		}
	}
}

/// <summary>
/// DORVEZA player score threshold.
/// </summary>
public class DORVEZAPlayerScoreThreshold : DORVEZAScoreThreshold
{
	protected IUserProfile 		user;
	private string userName = "PlayerName";

	/// <summary>
	/// Initializes a new instance of the <see cref="DORVEZAPlayerScoreThreshold"/> class.
	/// </summary>
	/// <param name='score_'>
	/// Score_.
	/// </param>
	/// <param name='user_'>
	/// User_.
	/// </param>
	/// <param name='onComplete_'>
	/// On complete_.
	/// </param>
	public DORVEZAPlayerScoreThreshold(int score_, IUserProfile user_, Action<DORVEZAScoreThreshold> onComplete_) : base(score_, onComplete_)
	{
		score = score_;
		user = user_;
		onComplete = onComplete_;
	}

	public DORVEZAPlayerScoreThreshold(int score_, string userName, Action<DORVEZAScoreThreshold> onComplete_) : base(score_, onComplete_)
	{
		score = score_;
		this.userName = userName;
		onComplete = onComplete_;
	}

	/// <summary>
	/// Gets the user.
	/// </summary>
	/// <value>
	/// The user.
	/// </value>
	public IUserProfile User{ get { return user; } }

	public string Username { get { return null != user ? user.userName : userName; } }
}
