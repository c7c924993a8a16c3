/*
 * Declares an empty MonoBehaviour component with no fields or behaviour.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using mehm;
using PreviewLabs;


	public class TutorialTapT : MonoBehaviour {

	}
