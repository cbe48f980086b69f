/*
 * Runs a repeating matching drill. A random target from testData is shown on a label, and every
 * refreshInterval seconds the platform angle is compared with that target's angle. A match within
 * 45 degrees extends the chain count; a miss resets it to 0. Either way a new target is picked.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Platform))]
public class PlatformInputTest : MonoBehaviour
{
    public List<PlatformInputTestMatch> testData = new List<PlatformInputTestMatch>();
    public float refreshInterval = 3;
    public Text targetLabel,
                chainLabel;

    private int currentTestIndex = -1;
    private Platform platform;
    private int chainCount = 0;

    PlatformInputTestMatch CurrentTest { get { return testData[currentTestIndex]; } }
    Platform Platform
    {
        get
        {
            if (platform == null)
            {
                platform = GetComponent<Platform>();
            }
            return platform;
        }
    }

    void Start()
    {
        // Picks a target first, because the coroutine runs its first check immediately and reads
        // CurrentTest.
        UpdateTest();

        StartCoroutine(AutoUpdateTest());
    }

    IEnumerator AutoUpdateTest()
    {
        while(true)
        {
            CheckTestResult();

            yield return new WaitForSeconds(refreshInterval);
        }
    }

    public void CheckTestResult()
    {
        // DeltaAngle takes the shortest signed difference, so 350 against a target of 10 is 20 and
        // counts as a match.
        if (Mathf.Abs(Mathf.DeltaAngle(Platform.Angle, CurrentTest.angle)) < 45)
        {
            chainCount++;
        }
        else
        {
            chainCount = 0;
        }
        chainLabel.text = chainCount.ToString();

        UpdateTest();
    }

    public void UpdateTest()
    {
        int newIndex = currentTestIndex;
        do
        {
            // Rerolls until the index changes unless only one entry exists. An empty list yields
            // index 0, and CurrentTest then fails.
            newIndex = Random.Range(0, testData.Count);
        } while (newIndex == currentTestIndex && testData.Count > 1);
        
        SetTest(newIndex);
    }

    void SetTest(int newTestIndex)
    {
        currentTestIndex = newTestIndex;

        targetLabel.color = CurrentTest.color;
        targetLabel.text = CurrentTest.type.ToString().ToUpper();
    }
}

[System.Serializable]
public class PlatformInputTestMatch
{
    /// <summary>
    /// One drill target: color and type label the prompt, angle is what the platform must reach.
    /// </summary>
    public Color color;
    public CHMatchType type;
    public float angle;
}
