using System;
using System.Threading.Tasks;
using Melvato.Core.Common.Helpers.UserInteraction;

namespace Melvato.Core.Common.Services
{
	/// <summary>
	/// Messages and questions to the user, shown by the platform.
	/// </summary>
	public interface IUserInteraction
	{
		void Alert(string message, Action done = null, string title = null, string okText = null);

		void Confirm(string message, Action<bool> answer, string title = null, string okText = null, string cancelText = null);

		Task<bool> ConfirmAsync(string message, string title = null, string okText = null, string cancelText = null);

		void ConfirmThreeButtons(string message, Action<ConfirmThreeButtonsResponse> answer, string title = null, string positive = null, string negative = null, string neutral = null);

		Task<ConfirmThreeButtonsResponse> ConfirmThreeButtonsAsync(string message, string title = null, string positive = null, string negative = null, string neutral = null);

		/// <summary>
		/// Shows (true) or hides (false) the wait indication.
		/// </summary>
		void WaitInfo(bool show);
	}
}
