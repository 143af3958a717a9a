/*
 * Publishes the last-awakened instance through Instance and swaps the hardware cursor to
 * yourCursor while the component is enabled. It restores the default cursor when disabled, with
 * the hotspot at the texture's top-left corner.
 */
using UnityEngine;

public class CrossHair : MonoBehaviour
{
	public static CrossHair Instance;

	public Texture2D yourCursor;
	public float cursorSizeX = 16f;
	public float cursorSizeY = 16f;
	public float speed = 90f;

	private float angle;

	void Awake()
	{
		Instance = this;
	}

	void OnEnable ()
	{
		Cursor.SetCursor(yourCursor, Vector2.zero, CursorMode.Auto);
	}

	void OnDisable ()
	{
		Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
	}
}
