using System;

namespace AuroraOCT.EVRARIA
{
    /// <summary>
    /// One step of an OCT recipe, listed in OCTConfig.StepRecipes.
    /// </summary>
    [Serializable]
    public class OCTStepRecipe
    {
    }
}
