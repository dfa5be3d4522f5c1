using UnityEngine;
using UnityEngine.SceneManagement;

public class StartSceneTransition : MonoBehaviour
{
	// Start is called before the first frame update
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{
		if (Input.anyKeyDown)
		{
			// Loads by name, so the scene must be listed in build settings.
			SceneManager.LoadScene("Trippy");
		}
	}
}
