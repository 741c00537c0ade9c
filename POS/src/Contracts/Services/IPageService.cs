/*
 * Contract that resolves a string key to a page type or a page instance.
 */
using System.Windows.Controls;

namespace POS.Contracts.Services;

public interface IPageService
{
    Type GetPageType(string key);

    Page GetPage(string key);
}
