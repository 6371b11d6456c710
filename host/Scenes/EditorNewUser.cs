// Scene "editor", the sign-up form (newUser), opened by the menu's newUserButton (screen 512, 424),
// and the account menu it hands back to (editMenu4, whose login text reads "LOG OUT" once
// registered). The form's own buttons are EZ GUI buttons: the host's `send newUser ...`.
using UnityEngine;

public static partial class Scenes
{
    static partial void NewUserForm(GameObject menu)
    {
        newUser form = Script<newUser>("newUser", null, 44, 24, -8);
        GameObject items = Obj("newUserMenuItems", form.gameObject);
        form.newUserMenuItems = items;
        form.newUserName = Script<UITextField>("newUserName", items);
        form.newUserEmail = Script<UITextField>("newUserEmail", items);
        form.newUserEmailRepeat = Script<UITextField>("newUserEmailRepeat", items);
        // The typed texts are the fields' own; the displayed copies add the cursor.
        form.userNameText = form.newUserName;
        form.userEmailText = form.newUserEmail;
        form.userEmailRepeatText = form.newUserEmailRepeat;
        form.userNameDisplayedText = Text("userNameDisplayedText", items);
        form.userEmailDisplayedText = Text("userEmailDisplayedText", items);
        form.userEmailRepeatDisplayedText = Text("userEmailRepeatDisplayedText", items);
        form.emailsDontMatch = Text("emailsDontMatch", form.gameObject, "EMAILS DON'T MATCH").gameObject;
        form.newUserStatusText = Text("newUserStatusText", form.gameObject);
        form.editMenu4 = Obj("editMenu4", menu);
        form.editMenu4.transform.localScale = new Vector3(0.005f, 0.005f, 0.005f);
        form.loginText = Text("loginText", form.editMenu4, "LOG IN");
        Button("newUserButton", menu, 0, 0);
        GameObject.Find("editorTouchManager").GetComponent<editorTouchManager>().newUserForm = form.gameObject;
        form.emailsDontMatch.active = false;
        form.gameObject.active = false;
    }
}
