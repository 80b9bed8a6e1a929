/*
 * Drives the panel's Animator IsOpen flag to open or close it.
 */
using UnityEngine;

public class BasicInfoUI : MonoBehaviour
{
	private Animator anim;

	void Awake()
	{
		anim = GetComponent<Animator>();
	}

	public void Open()
	{
		anim.SetBool("IsOpen", true);
	}

	public void Close()
	{
		anim.SetBool("IsOpen", false);
	}
}
