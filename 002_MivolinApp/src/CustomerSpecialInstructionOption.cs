using Newtonsoft.Json;

using Neon.Data;

namespace Mivolin.App
{
    /// <summary>
    /// One option of a <see cref="CustomerSpecialInstruction"/> (example: Unscented), with its
    /// price when it costs extra.
    /// </summary>
    public class CustomerSpecialInstructionOption : NotifyPropertyChanged
    {
        /// <summary>
        /// Gets or sets the option name.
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
        /// Gets or sets the name of the instruction the option belongs to.
        /// </summary>
        [JsonProperty(PropertyName = "Group", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default)]
        public string Group
        {
            get { return __Group; }

            set
            {
                if (value != __Group)
                {
                    __Group = value;

                    RaisePropertyChanged();
                }
            }
        }

        private string __Group;

        /// <summary>
        /// Gets or sets whether the customer chose the option.
        /// </summary>
        [JsonProperty(PropertyName = "IsSelected", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default)]
        public bool IsSelected
        {
            get { return __IsSelected; }

            set
            {
                if (value != __IsSelected)
                {
                    __IsSelected = value;

                    RaisePropertyChanged();
                }
            }
        }

        private bool __IsSelected;

        /// <summary>
        /// Gets or sets the extra price of the option, or <c>null</c> when it costs nothing.
        /// </summary>
        [JsonProperty(PropertyName = "Price", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default)]
        public CustomerPrice Price
        {
            get { return __Price; }

            set
            {
                if (value != __Price)
                {
                    __Price = value;

                    RaisePropertyChanged();
                }
            }
        }

        private CustomerPrice __Price;
    }
}
