/*
 * Holds a mana pool with a UI bar and ticks regeneration once per second while both regen flags
 * are true. Subclasses bind the bar in InitComponent during Awake, and Start then draws the
 * initial values once every Awake has run.
 */
using UnityEngine;

public class UnitMP : MonoBehaviour
{
	[SerializeField]
	protected UISlider mpSlider;

	[SerializeField]
	protected int MaximumMP;

	[SerializeField]
	protected int CurrentMP;

	protected int mpRegen;

	private float timer;

	private bool regening = true;

	private bool godsStrengthRegening = true;

	private void Awake()
	{
		InitComponent();
	}

	protected virtual void InitComponent()
	{
	}

	private void Start()
	{
		InitMP();
	}

	private void InitMP()
	{
		if (mpSlider != null)
		{
			mpSlider.UpdateValue(CurrentMP, MaximumMP);
		}
	}

	private void Update()
	{
		if (regening && godsStrengthRegening)
		{
			// Counts down between ticks; since timer starts at zero, the first tick lands on the
			// first frame.
			if (timer > 0f)
			{
				timer -= Time.deltaTime;
				return;
			}
			timer = 1f;
			UpdataMP(mpRegen);
		}
	}

	public void SetMaxMpMax(int mp)
	{
		MaximumMP = mp;
		CurrentMP = mp;
		if (mpSlider != null)
		{
			mpSlider.UpdateValue(CurrentMP, MaximumMP);
		}
	}

	/// <summary>
	/// Unlike SetMaxMpMax, this leaves CurrentMP as it is, even if it is above the new maximum.
	/// </summary>
	public void SetMaxMpMaxOnly(int mp)
	{
		MaximumMP = mp;
		if (mpSlider != null)
		{
			mpSlider.UpdateValue(CurrentMP, MaximumMP);
		}
	}

	public void SetCurMpMax()
	{
		CurrentMP = MaximumMP;
		if (mpSlider != null)
		{
			mpSlider.UpdateValue(CurrentMP, MaximumMP);
		}
	}

	public void UpdataMP(int p)
	{
		CurrentMP += p;
		// Keeps CurrentMP within 0..MaximumMP, so negative regen drains it to zero at most.
		CurrentMP = Mathf.Clamp(CurrentMP, 0, MaximumMP);
		if (mpSlider != null)
		{
			mpSlider.UpdateValue(CurrentMP, MaximumMP);
		}
	}

	public void SetMpRegen(int i)
	{
		mpRegen = i;
		if (!(mpSlider == null))
		{
			mpSlider.SetHpNum1(mpRegen);
		}
	}

	public void SetRegening(bool b)
	{
		regening = b;
	}

	public void SetGodsStrengthRegening(bool b)
	{
		godsStrengthRegening = b;
	}
}
