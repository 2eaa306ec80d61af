/*
 * Draws six stacked buttons; clicking one fires the trigger of that name on both animators.
 */
using UnityEngine;

public class RandomAnim : MonoBehaviour {
public Animator anim;
public Animator anim2;

	void OnGUI() 
	{
		//цикл по количеству кнопок
		for (int i = 0; i < 6; i ++) 
		{
			string BtnName = "Walk";
			//присвоение имени кнопке
			switch(i) 
			{
			case 0: BtnName = "Walk"; break;
			case 1: BtnName = "Idle"; break;
			case 2: BtnName = "Run"; break;
			case 3: BtnName = "Bored"; break;
			case 4: BtnName = "BackFlip"; break;
			case 5: BtnName = "Fall"; break;
			}
			
			
			// Button i sits at y = 100*i+20, so Run (i=2) starts at 220.
			if(GUI.Button(new Rect(20, 100*i+20, 300, 100), BtnName)) 
			{
				// Both animators need trigger parameters with exactly these names.
				anim.SetTrigger(BtnName);
				anim2.SetTrigger(BtnName);
			}
		}
	}

}
