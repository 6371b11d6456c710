/*
 * Shows one countdown icon for a group on the game controller's timer panel. On start the icon
 * takes the slot after the last occupied one. Each fixed step it shrinks and flashes from
 * gc.timers for its group. At zero it tells the controller to update the slots and destroys
 * itself.
 */
using System;
using UnityEngine;

[Serializable]
public class timerGroup : MonoBehaviour
{
	private void Awake()
	{
		this.gcObject = GameObject.Find("gameController");
		this.gc = (gc)this.gcObject.GetComponent("gc");
		Material[] materials = this.groupColor.renderer.materials;
		for (int i = 0; i < materials.Length; i++)
		{
			// Keeps the last material whose name starts with "colorIndicator" as the screen that
			// UpdateColor tints.
			if (materials[i].name.Substring(0, 14) == "colorIndicator")
			{
				this.screen = materials[i];
			}
		}
	}

	private void Start()
	{
		// Scans from slot 10 down for the highest occupied slot and takes the slot after it. With
		// slots 0 to 2 filled this icon gets slot 3, and with none filled it gets slot 0. Slot 11
		// can be written, so timerSlots needs at least 12 entries.
		for (int slot = 10; slot >= 0; slot--)
		{
			if (gc.timerSlots[slot])
			{
				gc.timerSlots[slot + 1] = base.gameObject;
				this.PositionIcon(slot + 1);
				break;
			}
			if (slot == 0)
			{
				gc.timerSlots[0] = base.gameObject;
				this.PositionIcon(0);
			}
		}
		base.transform.localRotation = new Quaternion(0f, 180f, 0f, 0f);
	}

	private void FixedUpdate()
	{
		float color = 82f;
		// Above 5 the color stays fixed. At 5 or less it pulses between 0.2 and 1.0, and at 2.5 or
		// less it pulses twice as fast.
		if (gc.timers[this.group, 0] <= 2.5f)
		{
			color = Mathf.Sin(Time.time * 40f) * 0.4f + 0.6f;
		}
		else if (gc.timers[this.group, 0] <= 5f)
		{
			color = Mathf.Sin(Time.time * 20f) * 0.4f + 0.6f;
		}
		this.timerObject.renderer.material.SetColor("_Color", new Color(color, color, color));
		// The offset runs from 0 when the timer is full to -0.5 when it is empty; with half the
		// time left it is -0.25.
		this.timerObject.renderer.material.mainTextureOffset = new Vector2(-0.5f * (1f - gc.timers[this.group, 0] / gc.timers[this.group, 1]), 0f);
		// Only an exact zero ends the icon, and the controller is told before the object is
		// destroyed.
		if (gc.timers[this.group, 0] == 0f)
		{
			this.gcObject.SendMessage("UpdateTimerSlots", base.gameObject);
			UnityEngine.Object.Destroy(base.gameObject);
		}
	}

	private void UpdateColor(int setGroup)
	{
		this.group = setGroup;
		// Groups 0 to 8 have a tint. Any other number sets the group but keeps the previous color.
		if (this.group == 0)
		{
			this.screen.color = new Color(0.5f, 0f, 0f);
		}
		else
		{
			switch (this.group)
			{
			case 1:
				this.screen.color = new Color(0f, 0.5f, 0f);
				break;
			case 2:
				this.screen.color = new Color(0f, 0f, 0.5f);
				break;
			case 3:
				this.screen.color = new Color(0.86f, 0.89f, 0f);
				break;
			case 4:
				this.screen.color = new Color(0.64f, 0f, 0.84f);
				break;
			case 5:
				this.screen.color = new Color(0f, 0.8f, 0.84f);
				break;
			case 6:
				this.screen.color = new Color(0.82f, 0.82f, 0.82f);
				break;
			case 7:
				this.screen.color = new Color(0.39f, 0.39f, 0.39f);
				break;
			case 8:
				this.screen.color = new Color(0.5f, 0.32f, 0f);
				break;
			}
		}
	}

	private void PositionIcon(int newPosition)
	{
		// Slots 0 to 5 fill one column at x 0.302 and slots 6 to 11 fill the next at x 0.234, each
		// stepping down 0.04 from y 0.255; slot 8 lands at (0.234, 0.175). Any other value leaves
		// the position unchanged.
		if (newPosition == 0)
		{
			base.transform.localPosition = new Vector3(0.302f, 0.255f, 0.99f);
		}
		else
		{
			switch (newPosition)
			{
			case 1:
				base.transform.localPosition = new Vector3(0.302f, 0.215f, 0.99f);
				break;
			case 2:
				base.transform.localPosition = new Vector3(0.302f, 0.175f, 0.99f);
				break;
			case 3:
				base.transform.localPosition = new Vector3(0.302f, 0.135f, 0.99f);
				break;
			case 4:
				base.transform.localPosition = new Vector3(0.302f, 0.095f, 0.99f);
				break;
			case 5:
				base.transform.localPosition = new Vector3(0.302f, 0.055f, 0.99f);
				break;
			case 6:
				base.transform.localPosition = new Vector3(0.234f, 0.255f, 0.99f);
				break;
			case 7:
				base.transform.localPosition = new Vector3(0.234f, 0.215f, 0.99f);
				break;
			case 8:
				base.transform.localPosition = new Vector3(0.234f, 0.175f, 0.99f);
				break;
			case 9:
				base.transform.localPosition = new Vector3(0.234f, 0.135f, 0.99f);
				break;
			case 10:
				base.transform.localPosition = new Vector3(0.234f, 0.095f, 0.99f);
				break;
			case 11:
				base.transform.localPosition = new Vector3(0.234f, 0.055f, 0.99f);
				break;
			}
		}
	}

	public GameObject groupColor;

	public GameObject timerObject;

	private Material screen;

	public gc gc;

	public GameObject gcObject;

	private int group;
}
