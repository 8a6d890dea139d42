/*
 * Declares an event handler delegate taking a sender object and EventArgs.
 */
using System;

public delegate void LanguageEventHandler(object sender, EventArgs e);
