using UnityEngine;

namespace Uno
{
    //This is a very temporary thing. We will probably 
    // replace this class when we have better more official UI management.
    public class UIInitializationManager : MonoBehaviour
    {
    }

}
