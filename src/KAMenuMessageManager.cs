using UnityEngine;
using System.Collections;
using System.Collections.Generic;


/// <summary>
/// Shows one speech bubble at a time from a random menu messenger: the first after 1 second, each
/// kept for messageDuration, then removed, with the next due messageInterval later. A pool of one
/// instance supplies the bubble, which is placed under messageParent at the messenger's spawn
/// point. If the game is not in the menu state when a spawn is due, nothing is shown and nothing is
/// rescheduled, so the cycle stops.
/// </summary>
public class KAMenuMessageManager : MonoBehaviour
{
	public Transform messageParent;
	public KAMenuMessage messagePrefab;

	private PrefabPool<KAMenuMessage> messagePrefabPool;
	private KAMenuMessage activeMessage;

	public List<KAMenuMessenger> messengers = new List<KAMenuMessenger>();

	public float messageDuration = 10f;
	public float messageInterval = 5f;

	private string[] listOfMessages = new string[]
	{
		"HELP!",
		"HELP US!",
		"SAVE US!",
	};

	private string[] listOfFacebookEnabledMessages = new string[]
	{
		"@[me:FirstName]!",
		"@[me:FirstName]\nHELP US!",
		"HELP US @[me:FirstName]!",
		"SAVE US @[me:FirstName]!",
	};

	private void Start()
	{
		messagePrefabPool = new PrefabPool<KAMenuMessage>(messagePrefab, 1, false, 0, messageParent, false, false);
		SpawnMessageAfterInterval(1.0f);
	}

	private void SpawnMessageAfterInterval(float? interval = null)
	{
		// A null interval falls back to messageInterval; only the first spawn passes an explicit
		// value.
		StartCoroutine(SpawnMessageWithDelay(interval == null ? messageInterval : interval.Value));
	}

	private IEnumerator SpawnMessageWithDelay(float interval)
	{
		yield return new WaitForSeconds(interval);
		SpawnMessage();
	}

	private void RemoveActiveMessageAfterDuration()
	{
		StartCoroutine(RemoveActiveMessageWithDelay());
	}

	private IEnumerator RemoveActiveMessageWithDelay()
	{
		yield return new WaitForSeconds(messageDuration);
		RemoveActiveMessage();
	}

	private void RemoveActiveMessage()
	{
		if (activeMessage != null)
		{
			// Returns the bubble to the pool at once, with no delay.
			PrefabPool.Destroy(activeMessage, 0f);
			activeMessage = null;
		}
		// Scheduling the next spawn here keeps the cycle going even when no message was active.
		SpawnMessageAfterInterval();
	}

	private void SpawnMessage()
	{
		if (KAGameStateManager.IsMenu)
		{
			string message = GetRandomMessage();
			KAMenuMessenger spawnLocation = RandomMessenger();
            KAMenuMessage newMessage = messagePrefabPool.GetInstance(spawnLocation.WorldMessageSpawn);
			newMessage.SetText(message);
			newMessage.messenger = spawnLocation;
			activeMessage = newMessage;

			// The pooled instance may sit under another parent, so it is moved under messageParent
			// before it is placed.
			if (newMessage.transform.parent != messageParent)
			{
				newMessage.transform.SetParent(messageParent);
			}
			// Position is set again after reparenting and scale is reset, so the bubble lands on
			// the spawn point at normal size.
			newMessage.transform.position = spawnLocation.WorldMessageSpawn;
			newMessage.transform.localScale = Vector3.one;

			RemoveActiveMessageAfterDuration();
		}
	}

	private KAMenuMessenger RandomMessenger()
	{
		// The messengers list must hold at least one entry, or indexing fails.
		return messengers[UnityEngine.Random.Range(0, messengers.Count)];
	}

	private string GetRandomMessage(bool ignoreFacebookLogin = false)
	{
		return listOfMessages[UnityEngine.Random.Range(0, listOfMessages.Length)];
	}
}
