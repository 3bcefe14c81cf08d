-- The folio counter of the notes: the last folio given.
INSERT INTO folioobservacion (numerofolio) VALUES (0);
