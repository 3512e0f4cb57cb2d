/*
 * A serialized sequence step that exposes its inspector-set fields as read-only, except Scene,
 * which can be replaced at runtime. CodeName returns the id field, which ModeBase reads as a
 * mode's id.
 */
using TiltFive;
using UnityEngine;
using DG.Tweening;

namespace Uno {
	[System.Serializable]
	public class StepDefinition : ISequenceStep {
		[SerializeField]
		string id;
		[SerializeField]
		string datapath;
		[SerializeField]
		string scene;
		[SerializeField]
		string mode;
		[SerializeField]
		string type;
		[SerializeField]
		string scoreboard;
		[SerializeField]
		float scale;

		public string CodeName {
			get { 
				return id;
			}
		}

		public string DataPath {
			get { 
				return datapath;
			}
		}

		public string Scene {
			get { 
				return scene;
			}
			set { 
				scene = value;
			}
		}

		public string Mode {
			get { 
				return mode;
			}
		}

		public string Type {
			get { 
				return type;
			}
		}

		public string Scoreboard {
			get { 
				return scoreboard;
			}
		}

		public float Scale {
			get {
				return scale;
			}
		}
	}
}
