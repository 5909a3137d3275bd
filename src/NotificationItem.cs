/*
 * Writes a notification row's label and message; Notification calls Init for both new and recycled
 * rows.
 */
using UnityEngine;
using UnityEngine.UI;

public class NotificationItem : MonoBehaviour
{
	[SerializeField] private Text txtLabel;
	[SerializeField] private Text txtMessage;

	public void Init(string label, string message)
	{
		txtLabel.text = label;
		txtMessage.text = message;
	}
}
