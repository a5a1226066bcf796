// The start: does the plug-in's part, starting the app, and prints the page.
using System;
using System.Windows;
using SilverlightHost;
using TreeView_1_worker;

Plugin.Start(new App());
Console.Write(Plugin.Print(Application.Current.RootVisual));
