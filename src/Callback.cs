/*
 * A callback without arguments or result, passed to be run when something is done.
 */
public delegate void Callback();
