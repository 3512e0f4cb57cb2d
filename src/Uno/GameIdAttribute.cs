using UnityEngine;
using UnityEngine.Events;

namespace Uno
{
    //
    // @class GameIdAttribute
    //

    public class GameIdAttribute : UnityEngine.PropertyAttribute
    {
    }
}
