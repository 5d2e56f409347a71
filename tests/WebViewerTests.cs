/*
 * Checks that EvaluateJavascript on WebViewer binds two ways, so a delegate set on the viewer is
 * pushed back to the bound source property.
 */
using System;
using System.Threading.Tasks;
using Portal.Controller;
using Xamarin.Forms;
using Xunit;

namespace Portal.Tests
{
    public class WebViewerTests
    {
        /// <summary>
        /// Binding context whose settable Evaluate property receives the value.
        /// </summary>
        class Source
        {
            public Func<string, Task<string>> Evaluate { get; set; }
        }

        [Fact]
        public void EvaluateJavascriptReachesTheBoundSource()
        {
            var source = new Source();
            var viewer = new WebViewer { BindingContext = source };
            viewer.SetBinding(WebViewer.EvaluateJavascriptProperty, nameof(Source.Evaluate));
            Func<string, Task<string>> evaluate = script => Task.FromResult(script);

            viewer.EvaluateJavascript = evaluate;

            // Same requires the very delegate instance, not merely an equal one.
            Assert.Same(evaluate, source.Evaluate);
        }
    }
}
