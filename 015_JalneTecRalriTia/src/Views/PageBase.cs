/*
 * Page base that forwards any non-null data context other than a ShellViewModel to its root
 * content element, so child pages never take on the shell's view model.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Data;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Navigation;
using JalneTec.RalriTia.ViewModels;
using Windows.Foundation;
using Windows.Foundation.Collections;
using Uno.Toolkit.UI;

namespace JalneTec.RalriTia.Views;

public class PageBase : Page 
{

	public PageBase()
	{
		
	}
	
	protected override void OnDataContextChanged(DependencyPropertyChangedEventArgs e)
	{
		// Non vogliamo ereditare il ShellViewModel: la nostra dovrebbe essere una pagina child.
		if (e.NewValue != null && e.NewValue is not ShellViewModel)
		{
			if (Content is FrameworkElement element)
			{
				element.DataContext = e.NewValue;
			}

            // Base handling runs only for forwarded contexts; null and ShellViewModel values stop
            // here.
            base.OnDataContextChanged(e);
        }
    }
}
