// Stand-in of URP's 2D light: a record of the values the game sets. Newer URP keeps it in
// UnityEngine.Rendering.Universal, older in the Experimental namespace that most scripts use.
namespace UnityEngine.Rendering.Universal
{
    public class Light2D : Behaviour
    {
        public float pointLightOuterRadius = 1f;
    }
}

namespace UnityEngine.Experimental.Rendering.Universal
{
    public class Light2D : UnityEngine.Rendering.Universal.Light2D { }
}
