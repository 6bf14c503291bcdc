/*
 * Checks the start menu after App.Restart: cursor movement, the help pages and the quit prompt.
 * Private fields are read and written by name through App.Field and App.SetField, so renaming them
 * in Menu, PageDisplay or the platform breaks these tests.
 */
using System.Linq;
using Microsoft.Xna.Framework.Input;
using StealIth.Interface;
using Xunit;

namespace StealIth.Tests
{
    public class MenuTests
    {
        [Fact]
        public void StartShowsTheMenuAndArrowsMoveItsCursorOverTheRows()
        {
            Menu menu = App.Restart();
            // -1 means no row is selected when the menu opens.
            Assert.Equal(-1, App.Field<int>(menu, "selectedMenuItem"));

            App.Hold(Keys.Down, 6);
            Assert.Equal(2, App.Field<int>(menu, "selectedMenuItem"));
            // Holding Up twice as long as Down still ends on row 1, not on row 0 or a wrapped row.
            App.Hold(Keys.Up, 12);
            Assert.Equal(1, App.Field<int>(menu, "selectedMenuItem"));
        }

        [Fact]
        public void EnterOnHelpFadesToPagesThatTurnAndEscapeGoesBack()
        {
            Menu menu = App.Restart();
            App.Hold(Keys.Down, 6);
            // Row 2 is help; Enter fades to the page display, which is on top after 0.6 seconds.
            App.Press(Keys.Enter);
            App.Seconds(0.6f);
            PageDisplay help = Assert.IsType<PageDisplay>(App.Top);
            Assert.True(App.Field<int>(help, "pageCount") >= 2);

            App.Press(Keys.Right);
            Assert.Equal(1, App.Field<int>(help, "currentPage"));
            // Two Lefts from page 1 leave page 0, so paging stops at the first page.
            App.Press(Keys.Left);
            App.Press(Keys.Left);
            Assert.Equal(0, App.Field<int>(help, "currentPage"));

            App.Press(Keys.Escape);
            App.Seconds(0.6f);
            Assert.Same(menu, App.Top);
        }

        [Fact]
        public void QuitPromptClosesOnNAndEndsTheProgramOnY()
        {
            Menu menu = App.Restart();
            // Escape opens the quit prompt on top, and N closes it back to the menu.
            App.Press(Keys.Escape);
            Assert.IsType<QuitMini>(App.Top);
            App.Press(Keys.N);
            App.Seconds(0.6f);
            Assert.Same(menu, App.Top);

            App.Hold(Keys.Down, 10);
            // After a long hold of Down, Enter opens the same prompt.
            App.Press(Keys.Enter);
            Assert.IsType<QuitMini>(App.Top);
            App.Press(Keys.Y);
            // Y sets the platform's private exit flag; resetting it to 0 keeps the app running for
            // the tests that follow.
            Assert.True(App.Field<int>(App.Platform, "_isExiting") > 0);
            App.SetField(App.Platform, "_isExiting", 0);
        }
    }
}
