using UnityEngine;
using UnityEngine.UI;
using static Scenes;

// The confirm windows as the scenes hold them: the ModalWindow prefab and the ModalHandler that opens it.
public static class ModalScene
{
    // The modal prefab as the scene keeps it (inactive): background, message, titles, picture and
    // two buttons with their labels; it selects its first button when shown, as the prefab's
    // OnEnableSetSelected does.
    public static ModalWindow ModalPrefab()
    {
        GameObject root = Inactive("ModalWindow");
        root.AddComponent<RectTransform>();
        ModalWindow window = root.AddComponent<ModalWindow>();
        window.img_bg = Child<Image>(root, "bg");
        window.container_modal = new GameObject("container");
        window.container_modal.transform.SetParent(root.transform);
        window.txt_title = Child<Text>(window.container_modal, "title");
        window.txt_secondTitle = Child<Text>(window.container_modal, "secondTitle");
        window.modalMsg = Child<Text>(window.container_modal, "message");
        window.img_modal = Child<Image>(window.container_modal, "picture");
        window.btn1 = Child<Button>(window.container_modal, "btn1");
        window.txt_btn1 = Child<Text>(window.btn1.gameObject, "label");
        window.btn2 = Child<Button>(window.container_modal, "btn2");
        window.txt_btn2 = Child<Text>(window.btn2.gameObject, "label");
        root.AddComponent<OnEnableSetSelected>().objectToSelect = window.btn1.gameObject;
        return window;
    }

    // The modal prefab, the button graphics and the ModalHandler that opens copies of the prefab.
    public static void MakeModalHandler()
    {
        ModalWindow window = ModalPrefab();
        Make<ButtonGraphicDatabase>("ButtonGraphicDatabase");
        Make<ModalHandler>("ModalHandler", m => { m.modalPrefab = window; m.tutorialPrefab = window; });
    }

    // The window the handler opened (the prefab itself stays inactive).
    public static ModalWindow OpenWindow()
    {
        foreach (ModalWindow w in Object.FindObjectsOfType<ModalWindow>())
            if (w.gameObject.activeInHierarchy) return w;
        return null;
    }
}
