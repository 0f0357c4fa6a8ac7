/*
 * Teleport point marker with idle, selected and stand-on visuals switched by a small state
 * machine. Gaze handlers only record the requested state in mNextState; updateState applies it
 * during Update, activating the matching object. Update also turns the indicator toward the
 * DetectionComponent and scales it with distance, and a click hands this spawner to
 * TeleportPointsManager.
 */
using UnityEngine;
using VRStandardAssets.Utils;

namespace VRStandardAssets.Examples
{
	public class Spawner : MonoBehaviour
    {
        public Transform NewIndicatorImage;

		/// <summary>
		/// None serves as the initial current state so the first Update always applies the
		/// requested one.
		/// </summary>
		public enum StateType
		{
			Idle = 0,
			Selected,
			StandOn,
			None
		}

		private StateType mState;
		private StateType mNextState;

		[SerializeField]
		private GameObject mIdleStateObj;
		[SerializeField]
		private GameObject mSelectedStateObj;
		[SerializeField]
		private GameObject mDisappearStateObj;
		[SerializeField]
		private GameObject mStandOnStateObj;

		[SerializeField] Material m_NormalMaterial;
        [SerializeField] Material m_OverMaterial;
        [SerializeField] Material m_ClickedMaterial;
        
        [SerializeField] GameObject[] allSpawners;

        public GameObject[] visibleSpawners;

        public bool startSpawner;

        public AudioSource AS;
        public Transform par;

        private void Start()
		{
			mState = StateType.None;
			mNextState = StateType.Idle;
			
			// startSpawner makes the point begin in StandOn instead of Idle.
			if(startSpawner)
            {
				mNextState = StateType.StandOn;
            }				
		}

        private void Awake()
        {
            // The source is added in Awake; its clip is set only when the sound manager already
            // exists.
            AS = gameObject.AddComponent<AudioSource>();
            if (GameSoundManager.Instance != null)
            {
                AS.clip = GameSoundManager.Instance.GamePlaySFX.Teleport;
            }
            AS.playOnAwake = false;
        }



        private void Update()
        {
            //calcular rotação do Indicator no looking at player
            if (NewIndicatorImage != null && DetectionComponent.Instance != null)
            {
                Vector3 dir = DetectionComponent.Instance.transform.position - transform.position;
                NewIndicatorImage.rotation=Quaternion.LookRotation(dir, Vector3.up);
                // Distance is floored at 20: a camera 5 units away scales as 20 × LoadingBarScale,
                // one 40 away as 40 ×.
                NewIndicatorImage.localScale = Vector3.one * Mathf.Max(Vector3.Distance(transform.position, DetectionComponent.Instance.CameraTransform.position), 20f) * DetectionComponent.Instance.LoadingBarScale;
            }

            updateState();
		}

		public void HandleOver()
		{
			setNewState(StateType.Selected);
		}

		public void HandleOut()
		{
			setNewState(StateType.Idle);
		}

		public void HandleStandOn()
		{
			setNewState(StateType.StandOn);
		}
		
		public void HandleClick()
		{
			ActiveSpawner();
		}

		private void ActiveSpawner()
		{
			TeleportPointsManager.EnableSpawner(this);
        }

		private void updateState()
		{
			// Objects are toggled only on a change, so each transition costs one set of SetActive
			// calls.
			if (mNextState != mState)
			{
				mState = mNextState;

				switch (mNextState)
				{
					case StateType.Idle:
						{
							mIdleStateObj.SetActive(true);
							mSelectedStateObj.SetActive(false);
							mStandOnStateObj.SetActive(false);
						}
						break;
					case StateType.Selected:
						{
							mIdleStateObj.SetActive(false);
							mSelectedStateObj.SetActive(true);
							mStandOnStateObj.SetActive(false);
						}
						break;
					case StateType.StandOn:
						{
							mIdleStateObj.SetActive(false);
							mSelectedStateObj.SetActive(false);
							mStandOnStateObj.SetActive(true);
						}
						break;
					// None changes no objects.
					default:
						break;
				}
			}
		}

		private void setNewState(StateType newState)
		{
			if (mNextState != newState)
			{
				mNextState = newState;
			}
		}
	}
}
