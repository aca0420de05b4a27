using UnityEngine;

namespace ParkingGame.Menu
{
    public class MenuManager : MonoBehaviour
    {
        static MenuManager _instance;
        public static MenuManager Instance
        {
            get
            {
                if (_instance == null)
                    _instance = FindObjectOfType<MenuManager>();
                return _instance;
            }
        }

        MenuWindow current;

        public event System.Action<MenuWindow> MenuOpen;
        private void OnMenuOpen(MenuWindow window)
        {
            if (MenuOpen != null)
                MenuOpen(window);
        }

        public event System.Action<MenuWindow> MenuClose;
        private void OnMenuClose(MenuWindow window)
        {
            if (MenuClose != null)
                MenuClose(window);
        }

        public void OpenMenu(MenuWindow window)
        {
            if (current != null && current != window)
                CloseMenu(current);
            current = window;
            window.gameObject.SetActive(true);
            OnMenuOpen(window);
        }

        public void CloseMenu(MenuWindow window)
        {
            if (current == window)
                current = null;
            window.gameObject.SetActive(false);
            OnMenuClose(window);
        }
    }
}
