// The host's part: the phone stand-in's device starts the app at its first page (or at the page given)
// and takes typed commands until the input or the app ends.
using System;
using MobiReader;
using PhoneStandIn;

new Device(new App(), Console.In, Console.Out).Run(args.Length > 0 ? args[0] : "/MainPage.xaml");
