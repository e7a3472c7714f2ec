#!/usr/bin/env bash
# Builds the C stand-ins in stubs/ with gcc.
