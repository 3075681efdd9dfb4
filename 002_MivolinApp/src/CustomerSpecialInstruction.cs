using System.Collections.ObjectModel;

using Newtonsoft.Json;

using Neon.Data;

namespace Mivolin.App
{
    /// <summary>
    /// A special instruction of a customer product or order product (example: Detergent), with
    /// the options the customer chooses from.
    /// </summary>
    public class CustomerSpecialInstruction : NotifyPropertyChanged
    {
        /// <summary>
        /// Gets or sets the instruction name.
        /// </summary>
        [JsonProperty(PropertyName = "Name", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default)]
        public string Name
        {
            get { return __Name; }

            set
            {
                if (value != __Name)
                {
                    __Name = value;

                    RaisePropertyChanged();
                }
            }
        }

        private string __Name;

        /// <summary>
        /// Gets or sets the type of instruction (example: Option).
        /// </summary>
        [JsonProperty(PropertyName = "Type", DefaultValueHandling = DefaultValueHandling.Include, Required = Required.Default)]
        public SpecialInstructionTypes Type
        {
            get { return __Type; }

            set
            {
                if (value != __Type)
                {
                    __Type = value;

                    RaisePropertyChanged();
                }
            }
        }

        private SpecialInstructionTypes __Type;

        /// <summary>
        /// Gets or sets the options of the instruction.
        /// </summary>
        [JsonProperty(PropertyName = "Options", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default)]
        public ObservableCollection<CustomerSpecialInstructionOption> Options
        {
            get { return __Options; }

            set
            {
                if (value != __Options)
                {
                    __Options = value;

                    RaisePropertyChanged();
                }
            }
        }

        private ObservableCollection<CustomerSpecialInstructionOption> __Options;
    }
}
