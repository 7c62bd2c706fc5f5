/*
 * Checks that cloning the error dialog's parameter object carries every text field over by value
 * and both callback delegates over by reference, so a copy shown later still runs the same send
 * and save actions.
 */
using System;
using Allabex.Core.MonoViews.Utils;
using Xunit;

namespace Allabex.MonoViews.Tests
{
    // 065's error dialog parameters.
    public class ExceptionMsgBoxParamsTests
    {
        // A copy keeps the product data, the additional info and the custom actions.
        [Fact]
        public void CloneKeepsProductDataAndActions()
        {
            Action send = () => { };
            Action save = () => { };
            var source = new ExceptionMsgBoxParams
            {
                FormCaption = "Ошибка",
                ProductName = "Бюджет",
                ProductVersion = "7.1",
                AdditionalInfo = "БД: main",
                SendByEmailAction = send,
                SaveToFileAction = save
            };

            var copy = (ExceptionMsgBoxParams)source.Clone();

            Assert.Equal("Ошибка", copy.FormCaption);
            Assert.Equal("Бюджет", copy.ProductName);
            Assert.Equal("7.1", copy.ProductVersion);
            Assert.Equal("БД: main", copy.AdditionalInfo);
            // Assert.Same rather than Equal: the copy must hold the very delegate instances, not
            // equal ones.
            Assert.Same(send, copy.SendByEmailAction);
            Assert.Same(save, copy.SaveToFileAction);
        }
    }
}
