/*
 * One-shot floating message, red for errors and green otherwise. A coroutine lifts it 10 units
 * above the start point at 10 units per second, which takes about one second, and then destroys
 * the object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PromptMessagePrefab : MonoBehaviour
{
    public Text thisText;

    Coroutine promptCoroutine;
    private void Start()
    {

    }

    private void Update()
    {

    }

    public void ShowPromptMessage(string text, bool isError, Vector3 startPos)
    {
        thisText.text = text;
        if (isError)
        {
            thisText.color = new Color(1, 0, 0);
        }
        else
        {
            thisText.color = new Color(0, 1, 0);
        }
        this.gameObject.SetActive(true);
        StartCoroutine(ShowPrompt(startPos));
    }

    IEnumerator ShowPrompt(Vector3 startPos)
    {
        this.gameObject.SetActive(true);
        this.transform.position = startPos;
        float moveSpeed = 10;
        Vector3 targetPosition = new Vector3(startPos.x, startPos.y + 10, startPos.z);

        // MoveTowards returns the target exactly on the last step instead of overshooting, so the
        // equality check ends the loop. The wait limits the movement to one step per frame.
        while (thisText.transform.position != targetPosition)
        {
            this.transform.position = Vector3.MoveTowards(this.transform.position, targetPosition, moveSpeed * Time.deltaTime);

            yield return new WaitForEndOfFrame();
        }

        Destroy(this.gameObject);
    }
}
