/*
 * Forwards UI direction clicks as a static event, dropping values outside 0 to 5 and clicks made
 * while nothing listens, and reloads the first scene in the build.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace SecretIO
{
    public class UIEventManager : MonoBehaviour
    {
        public delegate void DirectionButtonClickEvent(int direction);
        public static event DirectionButtonClickEvent OnDirectionButtonClick;

        public void ClickDirectionButton(int direction)
        {
	        if(OnDirectionButtonClick != null && direction >= 0 && direction <= 5)
            {
                OnDirectionButtonClick(direction);
            }
        }

        public void Reload()
        {
            SceneManager.LoadScene(0);
        }
    }
}
