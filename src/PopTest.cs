/*
 * Popup window that adds nothing to UiWindow's own show and hide.
 */
using UnityEngine;

public class PopTest : UiWindow {

    public override void Show(){
		base.Show();
    }

    public override void Hide(){
		base.Hide();
    }

}
