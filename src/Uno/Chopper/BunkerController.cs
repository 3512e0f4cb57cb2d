using UnityEngine;

namespace Uno.Chopper
{
	public class BunkerController : Structure
	{
		[SerializeField] string m_rescueSFX = "";

		[SerializeField]
		private PrisonerController m_prisonerController;

		[SerializeField]
		private Flag m_flag;

		[SerializeField]
		int m_prisonerCount;

		[SerializeField]
		Transform[] m_rescuePoints;

		void Awake()
		{
		}

		protected override void Start()
		{
			base.Start();
			if (m_prisonerController == null)
			{
                m_prisonerController = FindObjectOfType<PrisonerController>();
			}
		}

		protected override void Update()
		{
			// Prisoners are freed once the bunker is ACTIVE with no owners left; then the bunker
			// stops updating, so they are freed only once.
			if (m_owners.Count == 0 && state == eState.ACTIVE)
			{
				FreePrisoners();
				enabled = false;
			}
		}

		private void FreePrisoners()
		{
			// m_rescuePoints needs at least m_prisonerCount entries.
			for (int i = 0; i < m_prisonerCount; i++)
			{
				GameObject prisoner = m_prisonerController.GetPop();
				prisoner.transform.position = m_rescuePoints[i].position;
				prisoner.transform.rotation = m_rescuePoints[i].rotation;
			}

			m_flag.Switch(Flag.eType.FREE, false);
			AudioManager.Instance.PlaySound3DOneShot(m_rescueSFX, transform);
		}
	}
}
