/*
 * Defines a component type whose constructor only calls an empty initialization method.
 */
using System.ComponentModel;

namespace Selmerix.DiveAssistant.PocketPC
{
	public class ComboBox : Component
	{
		public ComboBox()
		{
			InitializeComponent();
		}

		void InitializeComponent()
		{
		}
	}
}
