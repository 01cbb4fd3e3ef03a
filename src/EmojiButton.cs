/*
 * Marks a button with the EmojiMenuController emoji value it stands for.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class EmojiButton : MonoBehaviour
{
	public EmojiMenuController.Emojis emoji;
}
