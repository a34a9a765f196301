/*
 * Holds one named configuration made of mode flags, a bindable list of step recipes and socket
 * settings, with constructors for defaults, a given name, or a copy of another instance.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;

using Aurora.Api.Log;
using Aurora.Core.Log;
using Aurora.Api.Devices;

namespace AuroraOCT.EVRARIA
{
	[Serializable]
    [Loggable("OCT config", LogDetail.Normal)]
    public class OCTConfig
    {
		public string ConfigName { get; set; }
		public bool IsOffline { get; set; }
		public bool IsSimul { get; set; }
		public bool NoError { get; set; }
		public bool IsDataBase { get; set; }

		public BindingList<OCTStepRecipe> StepRecipes { get; set; }
		public SocketConnConfig SocketConfig { get; set; }

		public OCTConfig()
        {
			IsOffline = false;
			IsSimul = false;
			NoError = false;
			IsDataBase = false;

			StepRecipes = new BindingList<OCTStepRecipe>();
			SocketConfig = new SocketConnConfig();
		}

        public OCTConfig(string pName)
                    : this()
        {
            ConfigName = pName;
        }

        /// <summary>
        /// Copies the name and flags but assigns the same StepRecipes list, so recipe edits through
        /// either instance are seen by both. This constructor does not chain to the default one, so
        /// a null argument leaves StepRecipes null.
        /// </summary>
        public OCTConfig(OCTConfig anotherConfig)
        {
            if (anotherConfig != null)
            {
                this.ConfigName = anotherConfig.ConfigName;
                this.IsOffline = anotherConfig.IsOffline;
                this.IsSimul = anotherConfig.IsSimul;
                this.NoError = anotherConfig.NoError;
                this.IsDataBase = anotherConfig.IsDataBase;

                this.StepRecipes = anotherConfig.StepRecipes;
                this.SocketConfig = anotherConfig.SocketConfig;
            }
        }
    }
}
