using System;
using System.Windows;
using W.Client.ViewModels.Common;

namespace W.Client.Views.Common
{
    /// <summary>
    /// LoginWindow.xaml 的交互逻辑
    /// </summary>
    public partial class LoginWindow : Window
    {
        public LoginWindow(LoginViewModel viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;
            // PasswordBox.Password cannot be bound, so the saved password is copied in by hand;
            // null becomes empty.
            pb_password.Password = viewModel.Password ?? "";
        }

        /// <summary>
        /// A failed sign-in shows the reason and keeps the window open.
        /// </summary>
        private void Login_Click(object sender, RoutedEventArgs e)
        {
            var viewModel = (LoginViewModel)DataContext;
            // Login reads Password from the view model, so it is copied back first.
            viewModel.Password = pb_password.Password;
            string message;
            try
            {
                message = viewModel.Login();
            }
            catch (Exception ex)
            {
                // A thrown error is shown the same way as a server's reason.
                message = ex.Message;
            }
            if (message == null)
            {
                // Closes the window and makes ShowDialog return true.
                DialogResult = true;
            }
            else
            {
                MessageBox.Show(message);
            }
        }
    }
}
