/*
 * Pickup items that hide when used and reappear after respawnTime seconds while uses remain. The
 * subclasses add nothing except a timer field on the invincible one.
 */
using UnityEngine;

public class ACItemHeartTrigger : ACItemTrigger
{
}

public class ACItemInvincibleTrigger : ACItemTrigger
{
    public float invincibleTimer;
}

public class ACItemLifeTrigger : ACItemTrigger
{
}

public class ACItemNitroTrigger : ACItemTrigger
{
}

public class ACItemTrigger : MonoBehaviour
{
	public int maxTimesObtainable;
	public float respawnTime;
	
	private float showTime = 0;
	private bool hidden = false;
	
	private void SetVisible(bool isVisible)
	{
		gameObject.GetComponent<Collider>().enabled = isVisible;
		MeshRenderer[] r = gameObject.GetComponentsInChildren<MeshRenderer>();
		foreach (MeshRenderer meshRend in r)
		{
			meshRend.enabled = isVisible;
		}
	}
	public void Use()
	{
		SetVisible(false);
		maxTimesObtainable--;
		hidden = true;
		showTime = 0.0f;
	}
	
	public void Update()
	{
		// Respawn happens only while uses remain: with maxTimesObtainable 1, one Use leaves 0, and
		// the item stays hidden for good.
		if (maxTimesObtainable >0 && hidden)
		{
			showTime += Time.deltaTime;
			if (showTime >= respawnTime)
			{
				hidden = false;
				SetVisible(true);
			}
		}
	}
}
