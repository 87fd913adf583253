using UnityEngine;

public class DungeonSelectWindowView : MonoBehaviour
{
		// Use this for initialization
		void Start ()
		{
		
		}
	
		// Update is called once per frame
		void Update ()
		{
		
		}

                    public void OnStartGame()
                    {
                    }

}
