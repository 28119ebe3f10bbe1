using UnityEngine;

/// <summary>
/// Counts hits into a combo. The combo ends when comboTimeLimit seconds pass without a new hit.
/// </summary>
public class ComboHandler : MonoBehaviour
{
	private Actor actor;
	private ActorCharacterBehaviour characterBehaviour;
	private Player player;

	[Header("Predefined parameters")]
	public int comboCounterStart = 5;
	public float comboTimeLimit;
	[Header("Shown To User")]
	public int comboCounter;
	public float comboTimeLimitCounter;
	public int finalCombo;
	public int bestCombo;
	public bool sendToUI;

	private void Awake() {
		actor = GetComponent<Actor>();
		characterBehaviour = GetComponent<ActorCharacterBehaviour>();
		player = GetComponent<Player>();
	}

	// Update is called once per frame
	void Update()
	{
		if (comboTimeLimitCounter > 0) {
			comboTimeLimitCounter -= Time.deltaTime;
			if (comboTimeLimitCounter <= 0) {
				FinishCombo();
			}
		}
	}

	public void AddCombo() {
		comboCounter++;
		comboTimeLimitCounter = comboTimeLimit;
		// The UI shows the combo only from comboCounterStart hits onward, while the counter itself
		// begins at 1.
		if (comboCounter >= comboCounterStart) {
			ShowCombo();
		}
	}

	public void FinishCombo() {
		finalCombo = comboCounter;
		if (bestCombo < finalCombo) {
			bestCombo = finalCombo;
		}
		// Progress is reported as the highest value reached, so shorter combos never lower it.
		AchievementCombo(comboCounter);
		comboCounter = 0;
		comboTimeLimitCounter = 0f;
		if (sendToUI) {
			// The hide call reads player without a null check, unlike ShowCombo.
			GeneralUI.instance.HideCombo(player.playerInput.playerId);
		}
	}

	public void ShowCombo() {
		if (sendToUI && player != null) {
			GeneralUI.instance.ShowCombo(player.playerInput.playerId, comboCounter, comboTimeLimitCounter);
		}
	}

	private void AchievementCombo(int count) {
		if (AchievementsDatabase.instance != null) {
			AchievementsDatabase.instance.SetAchievementProgressHighest("achieve_alpha_combo50", count);
		}
	}
}
